using UnityEngine;

public class ShareButton : MonoBehaviour
{
    /// <summary>
    /// Not called from this class; the button calls it by name.
    /// </summary>
    void ShareButtonPressed()
    {
        UIController.shared.linkManager.OpenShareDialog();
    }
}
