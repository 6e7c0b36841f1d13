/*
 * Runs the game-progress options screen, with buttons for resetting progress, restoring purchases
 * and toggling cloud sync. The layer is entered through TransitionFromOwner, which remembers the
 * calling layer so that the back action can return to it. Start rearranges the buttons when cloud
 * sync is disabled in the config, sets the version label and subscribes to events, and OnDestroy
 * unsubscribes them. UpdateToggles picks the cloud sprite and label from the data center's
 * cloudEnabled flag, and it runs on transition-in, on a progress reset and after each cloud
 * toggle.
 */
using UnityEngine;
using RenleDex;
using TMPro;
using HedgehogTeam.EasyTouch;

public class GameProgressLayer : TransitionableLayer {

    public SpriteRenderer cloudButton;
    public Sprite cloudOnSprite;
    public Sprite cloudOffSprite;
    public GameObject resetButtonO;
    public GameObject restoreButtonO;
    public GameObject cloudButtonO;
    public BLocalize cloudLabel;
    public TextMeshPro versionLabel;


    /// <summary>
    /// Only TransitionFromOwner assigns this field, and BackButtonPressed transitions back to it.
    /// </summary>
    private TransitionableLayer ownerLayer;
    public void TransitionFromOwner(TransitionableLayer owner) {
        ownerLayer = owner;
        UIController.shared.layerTransitioner.Transition(ownerLayer, this);
    }

	void Start () {

		if (!TTConfig.ICLOUD_ENABLED) {
			// With the cloud button hidden, each remaining button moves to the midpoint between
			// itself and its right neighbour. For example, x positions 0, 2 and 4 place reset at 1
			// and restore at 3.
			Vector3 resetButtonPos = (resetButtonO.transform.localPosition + restoreButtonO.transform.localPosition) * 0.5f;
			Vector3 restoreButtonPos = (restoreButtonO.transform.localPosition + cloudButtonO.transform.localPosition) * 0.5f;
			resetButtonO.transform.localPosition = resetButtonPos;
			restoreButtonO.transform.localPosition = restoreButtonPos;
			cloudButtonO.SetActive(false);
		}

        if(versionLabel != null) {
            if (Device.IsIPhoneX()) {
                var v = versionLabel.rectTransform.localPosition;
                v.y = -2.695953f;
                versionLabel.rectTransform.localPosition = v;
            }
            versionLabel.text = TTConfig.versionDisplayString;
        }

        // Static events are added here and removed in OnDestroy so that they never call a
        // destroyed layer.
        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += OnAndroidBackButtonPressedWithNoPopUp;
        TTEventManager.OnGameProgressReset += OnGameProgressReset;
	}

    private void OnGameProgressReset() {
        UpdateToggles();
    }

    void OnDestroy() {
        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= OnAndroidBackButtonPressedWithNoPopUp;
        TTEventManager.OnGameProgressReset -= OnGameProgressReset;
    }

    private void OnAndroidBackButtonPressedWithNoPopUp() {
        if (!layerReady) {
            return;
        }

        // Android back only acts while the layer is ready and EasyTouch input is enabled.
        if (EasyTouch.GetEnabled()) {
            BackButtonPressed();
        }
    }

    void BackButtonPressed() {
        if (!layerReady) {
            return;
        }

        UIController.shared.layerTransitioner.Transition(this, ownerLayer);
    }

    public override void TransitionInWillBegin()
    {
        UpdateToggles();
    }

    public override void TransitionInComplete() {
    }

    private void UpdateToggles() {
        TTDataCenter ds = UIController.shared.dataCenter;

        if (ds.cloudEnabled) {
            cloudButton.sprite = cloudOnSprite;
            cloudLabel.SetTerm(SL.OPTIONS_ICLOUD_ON_term);
        } else {
            cloudButton.sprite = cloudOffSprite;
            cloudLabel.SetTerm(SL.OPTIONS_ICLOUD_OFF_term);
        }
    }

    public void ResetButtonPressed() {
        ResetHandler.ResetButtonPressed();
    }

    public void RestoreButtonPressed() {
        UIController.shared.purchaseManager.RestorePurchases();
    }

    public void RestoreComplete() {

    }

    public void RestoreFailed() {

    }

    public void CloudButtonPressed() {
        TTDataCenter ds = UIController.shared.dataCenter;
        // The flag is flipped first, so UpdateToggles shows the new state.
        ds.SetCloudEnabled(!ds.cloudEnabled);
        UpdateToggles();
        UIController.shared.audioManager.PlayButtonSound();
    }
}
