using UnityEngine;

namespace I2.Loc
{
	public class CallbackNotification : MonoBehaviour 
	{
        public void OnModifyLocalization()
        {
            // With no main translation, nothing is replaced.
            if (string.IsNullOrEmpty(Localize.MainTranslation))
                return;

            // Replaces the {PLAYER_COLOR} placeholder in the main translation with the translation
            // of the term Color/Red.
            string colorCode = LocalizationManager.GetTermTranslation("Color/Red");
            Localize.MainTranslation = Localize.MainTranslation.Replace("{PLAYER_COLOR}", colorCode);
        }
    }
}
