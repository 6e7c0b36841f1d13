using UnityEngine;

public class ShareButton : MonoBehaviour
{
    /// <summary>
    /// Not called from this class. Keep the name if it is wired to the button by name.
    /// </summary>
    void ShareButtonPressed()
    {
        UIController.shared.linkManager.OpenShareDialog();
    }
}
