/*
 * Defines attribute types that store numeric bounds or act as flags for inspector fields, plus a
 * static helper class that turns Unity vectors, quaternions and transforms into flat float arrays
 * and back. Every writer puts components in x, y, z, w order, and every reader takes them back
 * from the same indices, so any writer can pair with the reader of the same shape. Transform
 * arrays hold ten floats: position at 0–2, rotation at 3–6 and local scale at 7–9. The helper
 * class has no fields, so its methods share no state and can be called in any order.
 */
namespace WeldeRo {
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Stores a float bound and an inclusive flag exactly as given; nothing in this class checks a
    /// field value against them.
    /// </summary>
    public class GreaterThanFloatAttribute : PropertyAttribute {
        public float greaterThanFloat;
        public bool inclusive;

        public GreaterThanFloatAttribute(
                float greaterThanFloat,
                bool inclusive) {
            this.greaterThanFloat = greaterThanFloat;
            this.inclusive = inclusive;
        }
    }

    /// <summary>
    /// Integer version of the float bound attribute, storing its bound and inclusive flag without
    /// checking anything.
    /// </summary>
    public class GreaterThanIntAttribute : PropertyAttribute {
        public int greaterThanInteger;
        public bool inclusive;

        public GreaterThanIntAttribute(
                int greaterThanInteger,
                bool inclusive) {
            this.greaterThanInteger = greaterThanInteger;
            this.inclusive = inclusive;
        }
    }

    /// <summary>
    /// Has no fields, so putting it on a field is all the information it carries.
    /// </summary>
    public class InvisibleInInspectorAttribute : PropertyAttribute {
        public InvisibleInInspectorAttribute() {}
    }

    /// <summary>
    /// Stores an upper float bound and an inclusive flag, and enforces neither itself.
    /// </summary>
    public class LessThanFloatAttribute : PropertyAttribute {
        public float lessThanFloat;
        public bool inclusive;

        public LessThanFloatAttribute(
                float lessThanFloat,
                bool inclusive) {
            this.lessThanFloat = lessThanFloat;
            this.inclusive = inclusive;
        }
    }

    /// <summary>
    /// Integer upper bound and inclusive flag, stored as passed in.
    /// </summary>
    public class LessThanIntAttribute : PropertyAttribute {
        public int lessThanInteger;
        public bool inclusive;

        public LessThanIntAttribute(
                int lessThanInteger,
                bool inclusive) {
            this.lessThanInteger = lessThanInteger;
            this.inclusive = inclusive;
        }
    }

    /// <summary>
    /// A field-less flag attribute, like the invisible one.
    /// </summary>
    public class ReadOnlyInInspectorAttribute : PropertyAttribute {
        public ReadOnlyInInspectorAttribute() { }
    }

    /// <summary>
    /// Each reader indexes the array directly, so a null array throws NullReferenceException and a
    /// short one throws IndexOutOfRangeException; extra elements past the expected count are
    /// ignored.
    /// </summary>
    public static class SerializeUnityThings {
        /* 4 components. */
        internal static Single[] SerializeVector4(
                Vector4 vector) {
            // Returns a new four-element array in x, y, z, w order, which ArrayToVector4 and
            // DeserializeVector4 read back.
            return new Single[] {
                vector.x, vector.y, vector.z, vector.w
            };
        }

        /* 2 components */
        internal static Vector2 ArrayToVector2(Single[] array) {
            // The local struct is used without a constructor call; setting every field before the
            // return is what lets C# definite assignment accept it.
            Vector2 result;
            result.x = array[0];
            result.y = array[1];

            return result;
        }

        /* 3 components */
        internal static Vector3 ArrayToEulerAngles(Single[] array) {
            // Copies the three values as they are, with no wrapping into a degree range, so {370,
            // -10, 0} stays {370, -10, 0}.
            Vector3 result;
            result.x = array[0];
            result.y = array[1];
            result.z = array[2];

            return result;
        }

        /* 4 components */
        internal static Single[] SerializeQuaternion(
                Quaternion quaternion) {
            return new Single[] { quaternion.x, quaternion.y, quaternion.z, quaternion.w };
        }

        /* 3 components */
        internal static Vector3 ArrayToVector3(Single[] array) {
            // Gives the same result as DeserializeVector3 and ArrayToEulerAngles, because all
            // three read indices 0–2.
            Vector3 result;
            result.x = array[0];
            result.y = array[1];
            result.z = array[2];

            return result;
        }

        /* 3 components */
        internal static Vector3 DeserializeEulerAngles(Single[] array) {
            Vector3 result;
            result.x = array[0];
            result.y = array[1];
            result.z = array[2];

            return result;
        }

        /* 3 components. */
        internal static Single[] SerializeVector3(
                Vector3 vector) {
            // Gives the same three-element layout as Vector3ToArray and EulerAnglesToArray.
            return new Single[] { vector.x, vector.y, vector.z };
        }

        /* 2 components. */
        internal static Vector2 DeserializeVector2(Single[] array) {
            Vector2 result;
            result.x = array[0];
            result.y = array[1];

            return result;
        }

        /* 4 components */
        internal static Vector4 ArrayToVector4(Single[] array) {
            // Needs at least four elements, because index 3 becomes w.
            Vector4 result;
            result.x = array[0];
            result.y = array[1];
            result.z = array[2];
            result.w = array[3];

            return result;
        }

        /* 4 components */
        internal static Quaternion ArrayToQuaternion(Single[] array) {
            // The components are copied without normalising, so {0, 0, 0, 2} gives a quaternion
            // with w of 2, not a unit rotation.
            Quaternion result;
            result.x = array[0];
            result.y = array[1];
            result.z = array[2];
            result.w = array[3];

            return result;
        }

        /* 4 components. */
        internal static Vector4 DeserializeVector4(Single[] array) {
            Vector4 result;
            result.x = array[0];
            result.y = array[1];
            result.z = array[2];
            result.w = array[3];

            return result;
        }

        /* 2 components. */
        internal static Single[] SerializeVector2(Vector2 vector) {
            // Produces the two-element layout that ArrayToVector2 and DeserializeVector2 read.
            return new Single[] { vector.x, vector.y };
        }

        internal static Single[] Vector4ToArray(Vector4 vector) {
            return new Single[] { vector.x, vector.y, vector.z, vector.w };
        }

        internal static Single[] EulerAnglesToArray(Vector3 vector) {
            return new Single[] { vector.x, vector.y, vector.z };
        }

        internal static Single[] Vector3ToArray(Vector3 vector) {
            return new Single[] { vector.x, vector.y, vector.z };
        }

        /* 3 components */
        internal static Vector3 DeserializeVector3(Single[] array) {
            Vector3 result;
            result.x = array[0];
            result.y = array[1];
            result.z = array[2];

            return result;
        }

        /* 3 components */
        internal static Single[] SerializeEulerAngles(
                Vector3 vector) {
            return new Single[] { vector.x, vector.y, vector.z };
        }

        /* 4 components */
        internal static Quaternion DeserializeQuaternion(Single[] array) {
            Quaternion result;
            result.x = array[0];
            result.y = array[1];
            result.z = array[2];
            result.w = array[3];

            return result;
        }

        /* 3 position components, 4 rotation components, 3 local scale
         * components */
        internal static Transform DeserializeTransform(Single[] array) {
            // Each call creates a new GameObject and returns its transform; nothing here destroys
            // that object, so the caller is left with it.
            var result = (new GameObject()).transform;

            // Assigns world-space position. The new object has no parent, so world and local
            // values are the same here.
            result.position =
                    new Vector3(
                        array[0],
                        array[1],
                        array[2]);

            // Rotation comes from indices 3–6 in x, y, z, w order, matching what
            // SerializeTransform writes, and is assigned without normalising.
            result.rotation =
                    new Quaternion(
                        array[3],
                        array[4],
                        array[5],
                        array[6]);

            // An array shorter than ten elements throws at the first missing index, after the
            // GameObject has already been created.
            result.localScale =
                    new Vector3(
                        array[7],
                        array[8],
                        array[9]);

            return result;
        }

        /* 3 position components, 4 rotation components, 3 local scale
         * components */
        internal static Transform ArrayToTransform(Single[] array) {
            // Has the same body and layout as DeserializeTransform, so each one reads arrays from
            // both SerializeTransform and TransformToArray.
            var result = (new GameObject()).transform;

            result.position =
                    new Vector3(
                        array[0],
                        array[1],
                        array[2]);

            result.rotation =
                    new Quaternion(
                        array[3],
                        array[4],
                        array[5],
                        array[6]);

            result.localScale =
                    new Vector3(
                        array[7],
                        array[8],
                        array[9]);

            return result;
        }

        /// <summary>
        /// Same output as SerializeQuaternion: a new array in x, y, z, w order.
        /// </summary>
        internal static Single[] QuaternionToArray(Quaternion quaternion) {
            return new Single[] { quaternion.x, quaternion.y, quaternion.z, quaternion.w };
        }

        internal static Single[] Vector2ToArray(Vector2 vector) {
            return new Single[] { vector.x, vector.y };
        }

        /* 3 position components, 4 rotation components, 3 local scale
         * components */
        internal static Single[] SerializeTransform(Transform transform) {
            // Records world position and world rotation but local scale. For a child of a parent
            // scaled by 2 with localScale 1, the array stores 1, and reading it back onto an
            // unparented object gives world scale 1.
            return new Single[] {
                transform.position.x,
                transform.position.y,
                transform.position.z,
                transform.rotation.x,
                transform.rotation.y,
                transform.rotation.z,
                transform.rotation.w,
                transform.localScale.x,
                transform.localScale.y,
                transform.localScale.z
            };
        }

        /* 3 position components, 4 rotation components, 3 local scale
         * components */
        internal static Single[] TransformToArray(Transform transform) {
            // Writes the same ten-value layout as SerializeTransform, so its output works with
            // either transform reader.
            return new Single[] {
                transform.position.x,
                transform.position.y,
                transform.position.z,
                transform.rotation.x,
                transform.rotation.y,
                transform.rotation.z,
                transform.rotation.w,
                transform.localScale.x,
                transform.localScale.y,
                transform.localScale.z
            };
        }
    }
}
