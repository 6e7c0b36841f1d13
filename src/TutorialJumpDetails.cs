/*
 * Adds no behaviour; TutorialBase timing and fade-out apply unchanged.
 */
using UnityEngine;
using TMPro;

public class TutorialJumpDetails : TutorialBase
{
}
