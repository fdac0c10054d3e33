/*
 * Declares an empty MonoBehaviour that holds no data and defines no Unity callbacks.
 */
using UnityEngine;

public class SavedContents : MonoBehaviour {
}
