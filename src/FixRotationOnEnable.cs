/*
 * Resets the world rotation to identity whenever the object is enabled or disabled.
 */
using UnityEngine;

public class FixRotationOnEnable : MonoBehaviour {
    void OnEnable() {
        transform.rotation = Quaternion.identity;
    }
    void OnDisable() {
        transform.rotation = Quaternion.identity;
    }
}
