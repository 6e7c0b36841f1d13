/*
 * Holds a button and its label; SetButtonEnabled records the enabled state and sets the button's
 * active flag to match.
 */
using UnityEngine;
using TMPro;

public class TTButtonModifier : MonoBehaviour
{
    public TextMeshPro buttonLabel;
    public Button button;

    protected bool buttonEnabled = true;

    public void SetButtonEnabled( bool shouldBeEnabled )
    {
        buttonEnabled = shouldBeEnabled;

        button.isActive = shouldBeEnabled;
    }
}
