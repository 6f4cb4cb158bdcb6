/*
 * Shows a loading overlay while a scene changes. StartLoading picks a random background and
 * character, sets IsLoading and starts a coroutine that waits the given seconds and then loads the
 * scene asynchronously. Each frame, Update fades the overlay and audio in and animates the chosen
 * pair while IsLoading is true, and fades both out otherwise. Awake must run first to cache the
 * AudioSource and child CanvasGroup that Update uses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
    public static Loader Instance;
    private CanvasGroup canvasGroup;
    public Transform[] backgrounds;
    public Transform[] dudes;
    public Transform loadingIcon;
    public Vector3 backR;
    private Transform currentBackground;
    private Transform currentDude;
    public bool IsLoading = false;
    private AudioSource audioSource;
    public float slideSpeed = 0.1f;

    private IEnumerator Timer(int nextScene, int delay)
    {
        yield return new WaitForSeconds(delay);
        AsyncOperation loading = SceneManager.LoadSceneAsync(nextScene);
        while (!loading.isDone)
        {
            yield return null;
        }
    }

    private void Update()
    {
        if (IsLoading)
        {
            // At a rate of 10 per second the overlay goes from clear to opaque in about 0.1 s,
            // while the volume takes about 1 s.
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1, Time.deltaTime * 10);
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, 1, Time.deltaTime);
            currentDude.Translate(Vector3.right * Time.deltaTime * slideSpeed);
            // The vector distance from scale (1,1,1) to 0.8 is about 0.35, so at 0.01 per second
            // the background needs roughly 35 s to finish shrinking.
            currentBackground.localScale = Vector3.MoveTowards(currentBackground.localScale, Vector3.one * 0.8f, Time.deltaTime * 0.01f);
            currentBackground.Rotate(backR * Time.deltaTime);
            loadingIcon.Rotate(Vector3.forward * Time.deltaTime * 200);
        }
        else
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0, Time.deltaTime * 10);
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, 0, Time.deltaTime);
        }
    }

    private void Start()
    {
        UpdateData();
    }

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
        canvasGroup = GetComponentInChildren<CanvasGroup>();
    }

    public void StartLoading(int nextScene, int delay)
    {
        // Calls made while a load is running are ignored, so only one Timer coroutine and one
        // scene load start.
        if (!IsLoading)
        {
            UpdateData();
            IsLoading = true;
            audioSource.Stop();
            audioSource.Play();
            StartCoroutine(Timer(nextScene, delay));
        }
    }

    private void UpdateData()
    {
        // currentBackground and currentDude are always assigned together, so one null check covers
        // both. The previous pair is hidden before a new one is picked.
        if (currentBackground != null)
        {
            currentBackground.gameObject.SetActive(false);
            currentDude.gameObject.SetActive(false);
        }
        // Random.Range with ints excludes the upper bound, so any element can be chosen, but an
        // empty array leaves no valid index.
        currentBackground = backgrounds[Random.Range(0, backgrounds.Length)];
        currentDude = dudes[Random.Range(0, dudes.Length)];
        currentBackground.localScale = Vector3.one;
        currentBackground.rotation = Quaternion.Euler(Vector3.zero);
        // Each new character starts at local x −265 and slides right from there in Update at
        // slideSpeed units per second.
        currentDude.localPosition = new Vector3(-265, currentDude.localPosition.y, 
            currentDude.localPosition.z);
        currentBackground.gameObject.SetActive(true);
        currentDude.gameObject.SetActive(true);
    }
}
