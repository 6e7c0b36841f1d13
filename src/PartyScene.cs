/*
 * Runs a two-page party menu. Each page slides sideways according to its pager position, the
 * background is scaled to cover the screen, and the handlers send the player back to the main menu
 * or into a seasonal level set. An isExiting flag lets only the first of these navigation requests
 * take effect.
 */
using UnityEngine;
using RenleDex;

public class PartyPage : TTPage
{
    private int _pageIndex;

    public override int pageIndex
    {
        get{return _pageIndex;}
        set{_pageIndex = value;}
    }

    /// <summary>
    /// Shifts the page left by ratio screen widths: 0 centres it, 1 moves it one full width left,
    /// and -0.5 moves it half a width right.
    /// </summary>
    public override void SetVisibilityRatio(float ratio) //-pagePosition
    {
        Vector3 pos = transform.localPosition;
        pos.x = -ratio*Device.orthoScreenWidth;
        transform.localPosition = pos;
    }
}

public class PartyScene : MonoBehaviour
{
    public SpriteRenderer background;
    public PartyPage pageOne;
    public PartyPage pageTwo;

    public TTPagerControl pagerControl;

    private bool isExiting;

	void Start ()
	{
        Vector2 size = background.bounds.size;
        // Uses the larger of the two ratios so the background covers the whole screen and the
        // other axis is cropped.
        float scale = Mathf.Max(Device.orthoScreenWidth/size.x , Device.orthoScreenHeight/size.y);
        background.transform.localScale = new Vector3(scale , scale , 1);

        pagerControl.Init();
        pagerControl.UseEasyTouch();
        pagerControl.AddPage(pageOne);
        pagerControl.AddPage(pageTwo);
        // Lets dragging go 0.15 of a page past each end. With two pages the range is -0.15 to
        // 1.15.
        pagerControl.SetMinMaxPage(-0.15f , (pagerControl.pages.Count-1)+0.15f);
        pagerControl.currentPage = 0;

        if(isExiting == false){
            NewsManager.shared.CanShowNews();
        }

        // Removed in OnDestroy.
        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += OnAndroidBackButtonPressed;
	}
    void OnDestroy()
    {
        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= OnAndroidBackButtonPressed;
    }

    private void OnAndroidBackButtonPressed()
    {
        BackButtonPressed();
    }
	
    /// <summary>
    /// Only the first call navigates; once isExiting is set, later calls are ignored.
    /// </summary>
    private void BackButtonPressed()
    {
        if(isExiting == false){
            UIController.shared.BackToMainMenuScene(false);
            isExiting = true;
        }
    }

    /// <summary>
    /// isExiting is set even when no set is found, so after the error is logged, further presses do
    /// nothing.
    /// </summary>
    private void ValentineButtonPressed()
    {
        if(isExiting == false){
            TTSet aSet = UIController.shared.setLevelData.GetValentineSet();
            if(aSet != null){
                UIController.shared.SwitchToSelectLevelFromMainMenuOrParty(aSet);
            }else{
                Debug.LogError("No Valentine set found!!");
            }
            isExiting = true;
        }
    }

    /// <summary>
    /// Same guard and fallback as the Valentine handler, using the Halloween set.
    /// </summary>
    private void HalloweenButtonPressed()
    {
        if(isExiting == false){
            TTSet aSet = UIController.shared.setLevelData.GetHalloweenSet();
            if(aSet != null){
                UIController.shared.SwitchToSelectLevelFromMainMenuOrParty(aSet);
            }else{
                Debug.LogError("No Halloween set found!!");
            }
            isExiting = true;
        }
    }

    private void ChristmasButtonPressed()
    {
        if(isExiting == false){
            TTSet aSet = UIController.shared.setLevelData.GetChristmasSet();
            if(aSet != null){
                UIController.shared.SwitchToSelectLevelFromMainMenuOrParty(aSet);
            }else{
                Debug.LogError("No Christmas set found!!");
            }
            isExiting = true;
        }
    }
    private void SummerButtonPressed()
    {
        if(isExiting == false){
            TTSet aSet = UIController.shared.setLevelData.GetSummerSet();
            if(aSet != null){
                UIController.shared.SwitchToSelectLevelFromMainMenuOrParty(aSet);
            }else{
                Debug.LogError("No Summer set found!!");
            }
            isExiting = true;
        }
    }

}
