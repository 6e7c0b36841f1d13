using UnityEngine;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

using RenleDex;

///////////////////////////////////////////////////////
// TTPagerControl
///////////////////////////////////////////////////////
public class TTPagerControl : MonoBehaviour {
	
	/// pager - For for showing dots in a spritesheet with frame animation
	/// Working with spritesheets:
	/// Rows: There should be 1 row for each number of pages you want to it to handle. Eg, if it
	/// it to show 3 and 5 pages, it needs 2 rows.
	/// Columns: There should be num_pages*2+1 columns. So it can show 0->num_pages-1 pages active.
	public TTPager pager;
	
	/// <summary>
	/// The index of each page in this list is kept equal to its pageIndex; AddPage and InsertPage
	/// both keep that true.
	/// </summary>
	private List<TTPage> _pages = new List<TTPage>(2);
	public List<TTPage> pages { get { return _pages; } }

	/// currentPage - Page ranges from 0->(pages.Count-1).
	/// When a scroll begins from one page, it makes the next or last page visible,
	/// and also shows the spaces or "padding" between pages.
	private float _currentPage = 0.0f;
	public float currentPage {
		get { return _currentPage; }
		set {
			// Clamped to minPage..maxPage before comparing, so a swipe past the limits is held at
			// the limit rather than ignored.
			float newValue = Mathf.Max(minPage, value);
			newValue = Mathf.Min(maxPage, newValue);
			
			// Setting the same value again does nothing, so no visibility update and no delegate
			// call is made.
			if (_currentPage != newValue) {
				ForceSetCurrentPage(newValue);
			}
		}
	}

	private float targetPage;		// page to which it will snap automatically each frame if touch is not in progress
	
	// these give an upper and lower limit on the pages that it will allow the user to scroll to.
	// If you don't want or need a min or max, then you can set min page to a large negative value,
	// and max page to a large positive value.
	// In the SetMinMaxPage method, it can handle being passed 0.0 instead of those big numbers,
	// but that's handled there, not here
	private float minPage;
	private float maxPage;
	
	// With the introduction of the min and max page, these values are different to what the current
	// page is. Current page is always increasing in value across all the pages as you swipe.
	// In contrast, what you need to show on the pager is an updating value based on min and max page.
	private float minPagerPage;
	private float maxPagerPage;
	
	//////
	// Touch Related Vars
	private Vector2 lastTouchPoint;
	private bool touchInProgress = false;
	public float pagePadding;		// distance between two pages
	public float pageWidth;			// width of each page
	
	public float swipeMultiplier;	// This is a value that varies depending on the size of the device
									// i.e. larger screens get a greater swipeMultiplier

	private bool usesSimpleScrolling = false;
	public float recoveryRate;		// This affects how fast pages (custom animations) recover into place after drag
	
	private bool _userDidSwipe = false;
	public bool userDidSwipe { get { return _userDidSwipe; } }
	
	/////
	// Messages and Delegate
	public TTPagerControlDelegate pagerControlDelegate;
	
	
	/////
	// Misc
	public bool temporaryDisable = false;

	/////
	// Animation
	private bool animationInProgress = false;
	private float animationTargetPage = 0.0f;
	private bool _bounceInProgress = false;
	private float _bounceDirection = 0.0f;
	private float _bounceAnimationTime = 0.0f;

	private float lastFixedPage = 0.0f;

	public bool bounceEnabled;

	// This doesn't disable touch handling, it only disables or enables
	// the user's ability to incrememt pages with Touch, for example,
	// swiping does work on Mac, Windows, but it doesn't work on Windows Phone
	// they don't allow you to override default swiping behaviour
	// We don't want normal swiping to be enbabled there, it causes weirdness,
	// so we disable it iwth this bool.
	public bool swipeDisabled = false;

	private bool useEasyTouch = false;



	private bool didInit = false;
	private bool didRegisterTouchEvents = false;
	// used for quick flicking into new pages
	private bool canQuickSwipeOnTouchUp = false;
	
	

	///////////////////////////////////////////////////////////////////////////
	public void Init() {
		
		pager.Init();
		pagePadding 		= 0.0f;
		// One page is one orthographic screen wide, so a full-width drag moves about one page
		// before the multiplier.
		pageWidth 			= Device.orthoScreenWidth;
		swipeMultiplier 	= 1.0f;
		
		Vector2 estimatedSize = Device.GetEstimatedSizeInInches();
		
		Debug.Log("estimatedSize: " + estimatedSize);
		
		// Devices wider than 4.2 inches scale the swipe up, e.g. 8.4 inches gives 2.0, clamped to
		// 1.0..2.5 below.
		if (estimatedSize.x > 4.2f) {
			swipeMultiplier *= estimatedSize.x/4.2f; // make it easier to swipe between pages on tablets
		}
		
		swipeMultiplier = Mathf.Clamp(swipeMultiplier, 1.0f, 2.5f);
		
		_pages					= new List<TTPage>(2);
		minPage 				= -1000;
		maxPage 				= 1000; // currentPage can't go above this, can be used to control consecutive pagers
		recoveryRate			= 1.5f;
		// -1 differs from any page reached by the first assignment, so the currentPage setter's
		// equality check cannot skip it.
		_currentPage 			= -1;		// set to -1 so that the first page change is always applied
		
		// Registration waits here if UseEasyTouch ran before Init; didRegisterTouchEvents stops a
		// second subscription either way.
		if (useEasyTouch) {
			RegisterTouchEvents();
		}
		didInit = true;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void UseEasyTouch() {
		useEasyTouch = true;
		if (didInit) {
			RegisterTouchEvents();
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void RegisterTouchEvents() {
		if (!didRegisterTouchEvents) {
			didRegisterTouchEvents = true;
			EasyTouch.On_TouchStart 	+= On_TouchStart;
        	EasyTouch.On_TouchDown 		+= On_TouchDown;
        	EasyTouch.On_TouchUp 		+= On_TouchUp;
			EasyTouch.On_Cancel 		+= On_TouchCancel;
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	void OnDestroy() {
		// Static EasyTouch events would keep calling this object after it is destroyed unless the
		// handlers are removed.
		if (didRegisterTouchEvents) {
			EasyTouch.On_TouchStart 	-= On_TouchStart;
	        EasyTouch.On_TouchDown 		-= On_TouchDown;
	        EasyTouch.On_TouchUp 		-= On_TouchUp;
			EasyTouch.On_Cancel 		-= On_TouchCancel;
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void AddPage(TTPage page) {
		pages.Add(page);
		page.pageIndex = pages.Count-1;
		pager.numberOfPages += 1;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void InsertPage(TTPage page, int index) {
		pages.Insert(index, page);
		// Every page after the insert point shifts by one, so all pageIndex values are renumbered.
		for (int i=0; i<pages.Count; i++) {
			pages[i].pageIndex = i;
		}
		pager.numberOfPages += 1;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void SetMinMaxPage(float aMinPage, float aMaxPage) {
		minPage 				= aMinPage;
		maxPage 				= aMaxPage;
		
		minPagerPage			= 0.0f;
		maxPagerPage			= 0.0f;
		float start				= 0.0f;
		float end				= pages.Count - 1;
		
		// A limit of exactly 0.0 is taken as no limit, so the dot range falls back to
		// 0..pages.Count - 1 for that end.
		if (minPage != 0.0f) {
			minPagerPage 		= Mathf.Ceil(minPage);
			start				= minPagerPage;
		}
		if (maxPage != 0.0f) {
			maxPagerPage 		= Mathf.Floor(maxPage);
			end					= maxPagerPage;
		}

		// Dot count spans both ends inclusive, e.g. min 2.3 and max 5.8 give pages 3..5 and 3
		// dots.
		pager.numberOfPages 	= (int)end - (int)start + 1;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void ForceSetCurrentPage(float aCurrentPage) {
		_currentPage 		= aCurrentPage;
		// The rounded page is clamped into the list so overscroll or bounce offsets still index a
		// real page; pages must not be empty.
		int currentRoundedPage 	= Mathf.RoundToInt(currentPage);
		if (currentRoundedPage < 0) {
			currentRoundedPage = 0;
		}
		else if (currentRoundedPage >= pages.Count) {
			currentRoundedPage		= pages.Count - 1;
		}
		TTPage centerPage = pages[currentRoundedPage];
		TTPage prevPage = null;
		TTPage nextPage = null;

		if (currentRoundedPage > 0) {
			prevPage = pages[currentRoundedPage - 1];
		}
		if (currentRoundedPage < pages.Count - 1) {
			nextPage = pages[currentRoundedPage + 1];
		}
		
		// Ratios are signed offsets from each page, e.g. currentPage 2.3 gives prev 1.3, center
		// 0.3, next -0.7.
		float prevPageVisibilityRatio = currentPage - (currentRoundedPage - 1);
		float nextPageVisibilityRatio = currentPage - (currentRoundedPage + 1);
		float centerPageVisibilityRatio = currentPage - currentRoundedPage;
				
		if (prevPage != null) {
			prevPage.SetVisibilityRatio(prevPageVisibilityRatio);
			prevPage.gameObject.SetActive(true);
		}

		if (centerPage != null) {
			centerPage.SetVisibilityRatio(centerPageVisibilityRatio);
			centerPage.gameObject.SetActive(true);
		}

		if (nextPage != null) {
			nextPage.SetVisibilityRatio(nextPageVisibilityRatio);
			nextPage.gameObject.SetActive(true);
		}
		
		// make sure that pages not currently being scrolled into view are not active
		foreach (TTPage p in pages) {
			if (p != prevPage && p != centerPage && p != nextPage) {
				p.gameObject.SetActive(false);
			}
		}
		
		/////
		// Center Page
		// Tell the delegate about the center page and its ratio
		targetPage = currentRoundedPage;
		if (pagerControlDelegate != null) {
			pagerControlDelegate.CenterPageUpdatedWithRatio(centerPage, centerPageVisibilityRatio);
		}
		
		///////
		// Pager Dots
		float pagerPage = currentPage;
		
		// Dots are shifted so the lowest allowed page shows as dot 0.
		if (minPagerPage != 0.0f) {
			pagerPage = Mathf.Max(pagerPage, minPagerPage);
			pagerPage -= minPagerPage;
		}
		if (maxPagerPage != 0.0f) {
			pagerPage = Mathf.Min(pagerPage, maxPagerPage - minPagerPage);
		}
		
		pager.currentPage = pagerPage;
	}
	
	
	///////////////////////////////////////////////////////////////////////////
	void SwipedPixels(float swipe) {
		
		// Two thresholds halve the drag past each end, so beyond half a page of overscroll it
		// moves at a quarter speed.
		if (_currentPage < 0 && swipe < 0) {
			// makes it slow down quickly when hitting left end
			swipe *= 0.5f;
		}
		if (_currentPage < -0.5f && swipe < 0) {
			// makes it slow down quickly when hitting left end
			swipe *= 0.5f;
		}
		if (_currentPage > pages.Count-1 && swipe > 0) {
			// slow down to right of last page
			swipe *= 0.5f;
		}
		if (_currentPage > pages.Count-0.5f && swipe > 0) {
			// stop at end
			swipe *= 0.5f;
		}
		
		// Drag distance is turned into pages, e.g. a 0.5 unit drag on a 5 unit page with
		// multiplier 1 moves 0.1 page.
		currentPage = (_currentPage + (swipeMultiplier * swipe) / (pageWidth + pagePadding));
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void AnimateToPage(float aTargetPage) {
		animationInProgress = true;
		animationTargetPage = aTargetPage;
	}
	
	///////////////////////////////////////////////////////////////////////////
	void StartBounceWithDirection(float aBounceDirection) {
		_bounceInProgress = true;
		_bounceAnimationTime = 0.0f;
		_bounceDirection = aBounceDirection;
		
		if (pagerControlDelegate != null) {
			// targetPage is cast straight to an index, so it must be a whole page inside the list
			// when a bounce starts.
			pagerControlDelegate.BounceAnimationStartedForPage(pages[(int)targetPage]);
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	void BounceFinished() {
		_bounceInProgress = false;
		ForceSetCurrentPage(targetPage);
		lastFixedPage = currentPage;
		if (pagerControlDelegate != null) {
			pagerControlDelegate.CenterPageGotInPlace(pages[(int)currentPage], true);
		}
	}
	

	///////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	void Update() {
		if (temporaryDisable) {
			return;
		}
		// While a finger is down the drag alone sets the page; no snapping, animation or bounce
		// runs.
		if (touchInProgress) {
			return;
		}
		
		float delta = Time.deltaTime;
		
		if (animationInProgress) {
			float anim = currentPage;
			Utils.RecoverValue(ref anim, animationTargetPage, recoveryRate, delta);
			ForceSetCurrentPage(anim);
			// Exact float equality ends the animation, so RecoverValue must reach the target value
			// exactly.
			if (animationTargetPage == currentPage) {
				animationInProgress = false;
				float animationBounceDirection;
				// The bounce leans in the direction of travel from the last settled page.
				if (lastFixedPage < currentPage) {
					animationBounceDirection = 1.0f;
				}
				else {
					animationBounceDirection = -1.0f;
				}
				StartBounceWithDirection(animationBounceDirection);
				// Without bounces it ends at once, so the page is still reported in place.
				if (!bounceEnabled) {
					BounceFinished();
				}
			}
		}
		else {
		
			// true once the page has almost reached its target
			bool bounceCompletedOrQuickFlick;
			
			// If bounce is not enabled, or it is enabled, but is not in progress...
			if (!bounceEnabled || !_bounceInProgress) {
				
				float startCurrentPage = currentPage;
				// Checked before this frame's recovery, so the settle callback fires on the frame
				// after the page is within 0.05.
				bounceCompletedOrQuickFlick = Mathf.Abs(currentPage - targetPage) < 0.05f;
				Utils.RecoverValue(ref startCurrentPage, targetPage, recoveryRate, delta);
				currentPage = startCurrentPage;
				
				// lastFixedPage guards the delegate so CenterPageGotInPlace fires once per settled
				// page.
				if (bounceCompletedOrQuickFlick && lastFixedPage != targetPage) {
					lastFixedPage = targetPage;
					if (pagerControlDelegate != null) {
						pagerControlDelegate.CenterPageGotInPlace(pages[(int)lastFixedPage], false);
					}
				}
			}
			else {
				// The bounce lasts 0.5/1.5, about 0.33 seconds of real time.
				_bounceAnimationTime += delta * 1.5f;
				if (_bounceAnimationTime >= 0.5f) {
					BounceFinished();
				}
				else {
					int waveIndex = (int)(_bounceAnimationTime / 0.2f);
					float waveTime = (_bounceAnimationTime - 0.2f * waveIndex) * 5;
					
					// Four waves of shrinking length (0.2, 0.15, 0.1, 0.05) replace the even split
					// computed above.
					if (_bounceAnimationTime < 0.2f) {
						waveIndex = 0;
						waveTime = _bounceAnimationTime * 5;
					}
					else if (_bounceAnimationTime < 0.35f) {
						waveIndex = 1;
						waveTime = (_bounceAnimationTime - 0.20f) * (1.0f / 0.15f);
					}
					else if (_bounceAnimationTime < 0.45f) {
						waveIndex = 2;
						waveTime = (_bounceAnimationTime - 0.35f) * (1.0f / 0.1f);
					}
					else if (_bounceAnimationTime < 0.5f) {
						waveIndex = 3;
						waveTime = (_bounceAnimationTime - 0.45f) * (1.0f / 0.05f);
					}
					
					///// calculate mag
					float bounceMagnitude = (0.05f - waveIndex * 0.015f) * 0.5f;
					
					// bias anim direction with page direction
					bool goUp = waveIndex % 2 == 0;
					if (_bounceDirection < 0) {
						goUp = !goUp;
					}
				
					// Each wave is a triangle that peaks at its midpoint and returns to targetPage
					// at both ends.
					if (goUp) {
						if (waveTime < 0.5f) {
							bounceMagnitude = waveTime * bounceMagnitude;
						}
						else {
							bounceMagnitude = (1.0f - waveTime) * bounceMagnitude;
						}
						
						ForceSetCurrentPage(targetPage+bounceMagnitude);
					}
					else {
						if (waveTime < 0.5f) {
							bounceMagnitude = waveTime * bounceMagnitude;
						}
						else {
							bounceMagnitude = (1.0f - waveTime) * bounceMagnitude;
						}
					
						ForceSetCurrentPage(targetPage-bounceMagnitude);
					}
				}
			}
		}
	}
	
	
	
	
	///////////////////////////////////////////////////////////////////////////
	public void On_TouchStart(Gesture gesture) {
		canQuickSwipeOnTouchUp = false;
		if (swipeDisabled) {
			touchInProgress = false;
			return;
		}
		// Touches that begin on a TouchBlocker never start a drag, so later down and up events are
		// ignored too.
		if (gesture.pickedObject != null && gesture.pickedObject.CompareTag(SpecialTags.TouchBlocker)) {
			return;
		}
        	lastTouchPoint = gesture.GetTouchToWorldPoint(0);
        	touchInProgress = true;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void On_TouchDown(Gesture gesture) {
		if (swipeDisabled) {
			touchInProgress = false;
			return;
		}
		if (!touchInProgress) {
			return;
		}
        	Vector2 newTouchPoint = gesture.GetTouchToWorldPoint(0);
		// Moving the finger left gives a positive swipe, which moves toward higher pages.
		float swipe = lastTouchPoint.x - newTouchPoint.x;
		SwipedPixels(swipe);
		lastTouchPoint = newTouchPoint;
		canQuickSwipeOnTouchUp = true;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void On_TouchUp(Gesture gesture) {
		if (swipeDisabled) {
			touchInProgress = false;
			return;
		}
		if (!touchInProgress) {
			return;
		}
		touchInProgress = false;
		
		Vector2 newTouchPoint = gesture.GetTouchToWorldPoint(0);
		float swipe = lastTouchPoint.x - newTouchPoint.x;
		SwipedPixels(swipe);
		lastTouchPoint = newTouchPoint;
		
		// support for quickly swiping to next (or previous) page
		if (canQuickSwipeOnTouchUp) {
			// A release more than 0.12 pages from the settled page flicks one page on, if the
			// settled page is still the target.
			if (lastFixedPage == targetPage && Mathf.Abs(lastFixedPage - currentPage) > 0.12f) {
				if (lastFixedPage < currentPage) {
					// The flick is bounded by minPage and maxPage, not by the page count.
					if (lastFixedPage + 1 <= maxPage) {
						animationTargetPage = lastFixedPage + 1;
						animationInProgress = true;
						++lastFixedPage;	// pretend last fixed page is one more, otherwise the page will be sent two times in the delegate method above
					}
				}
				else {
					if (lastFixedPage - 1 >= minPage) {
						animationTargetPage = lastFixedPage - 1;
						animationInProgress = true;
						--lastFixedPage;
					}
				}
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
    	public void On_TouchCancel(Gesture gesture) {
		touchInProgress = false;
    	}
}
