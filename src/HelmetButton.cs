/*
 * Shows the player's helmet count on a button. InitWithSet stores the press callback, tints the
 * label to match the set, fills in the label and subscribes to helmet-change events so the label
 * follows later changes. UpdateLabel reads the count from the shared data center each time. The
 * subscription is removed on destroy, or earlier through DisableAutoHelmetUpdate.
 */
using TMPro;
using System;
using UnityEngine;
using RenleDex;
using DG.Tweening;

public class HelmetButton : MonoBehaviour
{
    public SpriteRenderer helmetButtonBg;
    public TextMeshPro numHelmetsLabel;
    public Sprite helmetClean, helmetWithNumber;
    /// <summary>
    /// Set by InitWithSet and run by ButtonPressed; while it is null, a press does nothing.
    /// </summary>
    Action helmetButtonCallback;

    /// <summary>
    /// After this call the label changes only when UpdateLabel is called directly; removing a
    /// handler that was never added has no effect.
    /// </summary>
    public void DisableAutoHelmetUpdate()
    {
        TTEventManager.OnHelmetsChanged -= OnHelmetsChanged;
    }

    /// <summary>
    /// Size of the background sprite's world-space bounds.
    /// </summary>
    public Vector3 GetSize()
    {
        return helmetButtonBg.bounds.size;
    }

    public void InitWithSet(TTSet forSet, Action aHelmetButtonCallback)
    {
        helmetButtonCallback = aHelmetButtonCallback;

        // Any set without its own case, such as an unknown ID, gets the same green as the kitchen.
        switch (forSet.setID)
        {
            case TTSetID.TTSetIDKitchen:
                numHelmetsLabel.color = Utils.ColorFrom255Color(50, 112, 65, 255);
                break;
            case TTSetID.TTSetIDLivingRoom:
                numHelmetsLabel.color = Utils.ColorFrom255Color(105, 34, 18, 255);
                break;
            case TTSetID.TTSetIDFitnessRoom:
                numHelmetsLabel.color = Utils.ColorFrom255Color(108, 109, 118, 255);
                break;
            case TTSetID.TTSetIDGarage:
                numHelmetsLabel.color = Utils.ColorFrom255Color(100, 66, 70, 255);
                break;
            case TTSetID.TTSetIDGameRoom:
                numHelmetsLabel.color = Utils.ColorFrom255Color(20, 112, 132, 255);
                break;
            case TTSetID.TTSetIDHalloween:
                numHelmetsLabel.color = Utils.ColorFrom255Color(102, 67, 131, 255);
                break;
            case TTSetID.TTSetIDChristmas:
                numHelmetsLabel.color = Utils.ColorFrom255Color(55, 121, 184, 255);
                break;
            case TTSetID.TTSetIDValentine:
                numHelmetsLabel.color = Utils.ColorFrom255Color(169, 77, 128, 255);
                break;
            case TTSetID.TTSetIdSummer:
                numHelmetsLabel.color = Utils.ColorFrom255Color(3, 104, 97, 255);
                break;
            default:
                numHelmetsLabel.color = Utils.ColorFrom255Color(50, 112, 65, 255);
                break;
        }

        UpdateLabel();

        // Subscribing after the first UpdateLabel means later helmet changes refresh the label;
        // OnDestroy removes the handler.
        TTEventManager.OnHelmetsChanged += OnHelmetsChanged;
    }

    /// <summary>
    /// Pulses the button to 1.1 scale over 0.2s and then to 1 over 0.2s, 0.4s in all; it always
    /// ends at scale 1, whatever the scale was before.
    /// </summary>
    public void Animate()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1.1f, 0.2f).SetEase(Ease.Linear));
        sequence.Append(transform.DOScale(1f, 0.2f).SetEase(Ease.Linear));
        sequence.Play();
    }

    void OnDestroy()
    {
        TTEventManager.OnHelmetsChanged -= OnHelmetsChanged;
    }

    void OnHelmetsChanged()
    {
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        int numHelmets = UIController.shared.dataCenter.numHelmets;
        Boolean infiniteHelmets = UIController.shared.dataCenter.infiniteHelmets;

        // Infinite helmets take precedence over the count: with infinite set and 0 helmets, the
        // label still shows ∞.
        if (infiniteHelmets == true)
        {
            numHelmetsLabel.gameObject.SetActive(true);
            numHelmetsLabel.text = "∞";
            helmetButtonBg.sprite = helmetWithNumber;
        }
        else if (numHelmets == 0)
        {
            // With no helmets, the clean sprite is shown and the number label is hidden.
            helmetButtonBg.sprite = helmetClean;
            numHelmetsLabel.gameObject.SetActive(false);
        }
        else
        {
            numHelmetsLabel.gameObject.SetActive(true);
            numHelmetsLabel.text = numHelmets.ToString();
            helmetButtonBg.sprite = helmetWithNumber;
        }
    }

    /// <summary>
    /// Runs the callback stored by InitWithSet only if one was given.
    /// </summary>
    void ButtonPressed()
    {
        if (helmetButtonCallback != null)
        {
            helmetButtonCallback();
        }
    }
}
