/*
 * Drives the on-screen HUD texts and buttons from one shared instance: Awake stores itself in the
 * static Instance, through which other scripts call the Update and Show methods. Start shows the
 * bank balance once, and Update copies the stunt detector's score into its text each frame while
 * one is assigned. The two message texts share a single hide timer, so showing either message
 * restarts the countdown for both.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public Text wantedText;
    public Text moneyText;
    public Text bulletCounterText;
    public Text otherMessageText;
    public Text actionMessageText;
    public GameObject nosButton;
    public Image marker;
    public GameObject CarControls;
    public GameObject FPSControls;
    public GameObject driftBtn;
    public GameObject carJumpBtn;
    public GameObject driveButton;
    public Image stuntImg;
    public Sprite stuntOff;
    public StuntDetect stunter;
    public Text stuntTxt;
    public Text stuntScoreText;
    public float messageTime = 2;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateMoneyText();
    }

    void Update()
    {
        // The stunt detector set by GameManager.ActivateStunts shows its score while stunts are on.
        if (stunter != null)
        {
            stuntTxt.text = stunter.score.ToString();
        }
    }

    public void UpdateWantedText(int level)
    {
        wantedText.text = "Wanted " + level;
    }

    public void UpdateMoneyText()
    {
        moneyText.text = "$" + Bank.Instance.MyMoney;
    }

    public void UpdateBulletCounterText(string text)
    {
        bulletCounterText.text = text;
    }

    public void ShowOtherMessage(string message)
    {
        ShowMessage(otherMessageText, message);
    }

    public void ShowActionMessage(bool crushed)
    {
        ShowMessage(actionMessageText, crushed ? "Crushed!" : "Killed!");
    }

    public void ShowNosButton(bool state)
    {
        nosButton.SetActive(state);
    }

    void ShowMessage(Text messageText, string message)
    {
        messageText.text = message;
        messageText.gameObject.SetActive(true);
        // Cancelling first restarts the countdown: with messageTime 2, a message shown 1.5 seconds
        // after another stays a full 2 seconds instead of vanishing 0.5 seconds later.
        CancelInvoke("HideMessages");
        Invoke("HideMessages", messageTime);
    }

    void HideMessages()
    {
        otherMessageText.gameObject.SetActive(false);
        actionMessageText.gameObject.SetActive(false);
    }
}
