/*
 * Holds a TextMeshPro label field for other code to set; no behaviour.
 */
using UnityEngine;
using RenleDex;

public class SetLock : MonoBehaviour
{
    public TMPro.TextMeshPro requiredCheeseLabel;

}
