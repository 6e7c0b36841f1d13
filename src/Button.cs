/*
 * Turns a GameObject into an EasyTouch-driven button. A touch that starts on the object claims
 * that finger and presses the button, and lifting the same finger over the object releases it.
 * Each press and release plays a DOTween scale animation. Depending on interaction and
 * useBroadcast, the button is reported through the static events or by SendMessage to a receiver
 * object. _buttonState and buttonFingerIndex together track which finger owns the press, and
 * sliding off can cancel it without any release notification.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;






[RequireComponent (typeof(BoxCollider2D))]
public class Button : MonoBehaviour
{
	/// <summary>
	/// These static events are shared by every Button instance, so handlers tell buttons apart by
	/// the argument.
	/// </summary>
	public delegate	void	ButtonDownHandler(Button button);
	public static event ButtonDownHandler On_ButtonDown;
	public delegate void ButtonUpHandler(Button button);
	public static event ButtonUpHandler On_ButtonUp;

	public enum	ButtonState
	{
		Down,
		Up,
		None
	};

	/// <summary>
	/// Only Event makes RaiseEvent notify anyone. With Include, the button still animates and plays
	/// its sound but raises nothing.
	/// </summary>
	public enum	InteractionType
	{
		Event,
		Include
	};

	protected enum	MessageName
	{
		On_ButtonDown,
		On_ButtonUp
	};

	public enum	Broadcast
	{
		SendMessage,
		SendMessageUpwards,
		BroadcastMessage
	};

	public string				buttonName		=	"Button";
	public bool					isSwipeOut		=	true;
	public bool					scaleAnimation	=	true;
	/// <summary>
	/// Pressed scale as a fraction of the resting scale, applied to x and y only; z keeps its
	/// resting value.
	/// </summary>
	public float				scaleAnimationRatio	=	0.9f;
	protected bool				isDisabled		=	false;

	public InteractionType		interaction 	= InteractionType.Event;
	public bool					useBroadcast	=	false;
	public GameObject			receiverGameObject;
	public Broadcast			messageMode;
	
	public string				downSoundName	=	"Button Down";
	public string				upSoundName;
	public bool					playDefaultSound	=	false;

	/// <summary>
	/// When set, a non-empty downMethodName or upMethodName replaces the enum name that SendMessage
	/// uses.
	/// </summary>
	public bool					useSpecificalMethod	=	false;
	public string				downMethodName;
	public string				upMethodName;

	protected bool				_isActive		=	true;
	protected Vector3			oScale;
	/// <summary>
	/// Up lasts a single frame, because Update turns it back into None.
	/// </summary>
	private	ButtonState			_buttonState	=	ButtonState.None;
	/// <summary>
	/// -1 means no finger owns the button, so touch-down and touch-up events from any finger are
	/// ignored until a new press.
	/// </summary>
	private int					buttonFingerIndex	=	-1;
	private BoxCollider 		coll			=	null;
	private BoxCollider2D 		coll2D			=	null;
	private Vector2				collSize;

	public	ButtonState buttonState { get { return _buttonState; } }

	public bool isActive
	{ 
		get	{ return _isActive; }
		set	{ SetActive(value); }
	}

	protected virtual void Awake()
	{
		oScale	=	transform.localScale;
	}

	protected virtual void Start()
	{
		// The resting scale is read again here, so a change made between Awake and Start becomes
		// the scale that the tweens return to.
		oScale			=	transform.localScale;
		_buttonState	=	ButtonState.None;
		buttonFingerIndex	=	-1;

		// very hacky - this object should be cached or derived from a generic type
		coll2D = GetComponent<BoxCollider2D> ();
		// The collider's own size is stored so that presses can enlarge it and releases restore
		// it.
		if (coll2D != null)
		{
			collSize = coll2D.size;
		}
		else
		{
			coll = GetComponent<BoxCollider> ();
			collSize = coll.size;
		}
	}

	protected virtual void Update()
	{
		if(_buttonState == ButtonState.Up)
		{
			_buttonState	=	ButtonState.None;
		}
	}

	public virtual void	SetActive(bool active)
	{
		if(_isActive == active)
		{
			return;
		}

		_isActive	=	active;
		// Deactivating mid-press plays the release animation with byTouch false and raises no
		// release event.
		if(_buttonState == ButtonState.Down)
		{
			_buttonState	=	ButtonState.None;
			OnButtonUp(false);
		}

		buttonFingerIndex	=	-1;

	}



    public virtual void Release()
    {
        if (_buttonState == ButtonState.Down)
        {
            _buttonState = ButtonState.None;
            OnButtonUp(false);
        }

        buttonFingerIndex = -1;
    }



	public virtual Vector3 size
	{
		get
		{
			// Sprite bounds are in world space, so the result includes the current scale,
			// including the pressed shrink.
			SpriteRenderer tex	=	GetComponent<SpriteRenderer>();
			if(tex != null)
			{
				return	tex.bounds.size;
			}
			return	Vector3.zero;
		}
	}

	private void RaiseEvent(MessageName msg)
	{
		if(interaction == InteractionType.Event)
		{
			if(useBroadcast == false)
			{
				switch(msg)
				{
				case MessageName.On_ButtonDown :	if(On_ButtonDown != null) { On_ButtonDown(this); }	break;
				case MessageName.On_ButtonUp :		if(On_ButtonUp != null) { On_ButtonUp(this); }		break;
				}				
			}
			else
			{
				// Default names come from the enum, so receivers need methods named On_ButtonDown
				// or On_ButtonUp.
				string sendMessageName = msg.ToString();
				if ((msg == MessageName.On_ButtonDown) && downMethodName != string.Empty && useSpecificalMethod)
				{
					sendMessageName = downMethodName;
				}
				if ((msg == MessageName.On_ButtonUp) && upMethodName != string.Empty && useSpecificalMethod)
				{
					sendMessageName = upMethodName;
				}
					
				if (receiverGameObject != null)
				{
					switch(messageMode)
					{
					case Broadcast.BroadcastMessage :		receiverGameObject.BroadcastMessage(sendMessageName, this, SendMessageOptions.DontRequireReceiver);		break;
					case Broadcast.SendMessage :			receiverGameObject.SendMessage(sendMessageName, this, SendMessageOptions.DontRequireReceiver);				break;
					case Broadcast.SendMessageUpwards :		receiverGameObject.SendMessageUpwards(sendMessageName, this, SendMessageOptions.DontRequireReceiver);		break;					
					}
				}
				else
				{
					Debug.LogError("Button : "+buttonName+" : you must setup receiver gameobject");
				}
			}
		}
	}

	protected virtual void OnEnable()
	{
		SubscribeEvent();
	}

	private void OnDisable()
	{
		UnsubscribeEvent();
	}

	protected virtual void OnDestroy()
	{
		UnsubscribeEvent();
	}

	/// <summary>
	/// Handlers are attached in OnEnable and detached in both OnDisable and OnDestroy, so a
	/// disabled button ignores every touch.
	/// </summary>
	protected virtual void SubscribeEvent()
	{
		EasyTouch.On_TouchStart +=	On_TouchStart;
		EasyTouch.On_TouchDown +=	On_TouchDown;
		EasyTouch.On_TouchUp +=		On_TouchUp;
	}

	protected virtual void UnsubscribeEvent()
	{
		EasyTouch.On_TouchStart -=	On_TouchStart;
		EasyTouch.On_TouchDown -=	On_TouchDown;
		EasyTouch.On_TouchUp -=		On_TouchUp;
	}


	// Touch Event
	void On_TouchStart(Gesture gesture)
	{
		if(_isActive == true && isDisabled == false)
		{
			if (gesture.GetCurrentPickedObject() == gameObject)
			{
				buttonFingerIndex	=	gesture.fingerIndex;
				_buttonState	=	ButtonState.Down;

				OnButtonDown();
				RaiseEvent(MessageName.On_ButtonDown);
			}
		}
	}

	void On_TouchDown(Gesture gesture)
	{
		if(_isActive == true && isDisabled == false)
		{
			// Only the finger that pressed this button is checked. If it slides onto another
			// object, the press is cancelled and the finger released, so its later touch-up
			// matches nothing.
			if (gesture.fingerIndex == buttonFingerIndex)
			{
				if(isSwipeOut == true)
				{
					GameObject curPickedObj		=	EasyTouch.GetCurrentPickedObject(gesture.fingerIndex);
					if(isSwipeOut == true && curPickedObj != gameObject)
					{
						buttonFingerIndex	=	-1;
						_buttonState			=	ButtonState.None;

						OnButtonSwipeOut();
					}
				}
			}
		}
	}

	void On_TouchUp(Gesture gesture)
	{
		// Release is not gated by isActive. Lifting the finger off the object still ends the press
		// and sets Up, but with no animation or event.
		if (gesture.fingerIndex == buttonFingerIndex)
		{
			if (gesture.GetCurrentPickedObject() == gameObject)
			{
				OnButtonUp(true);
				RaiseEvent(MessageName.On_ButtonUp);
			}

			_buttonState		=	ButtonState.Up;
			buttonFingerIndex	=	-1;
		}
	}

	protected virtual void	OnButtonDown()
	{
		if(scaleAnimation == true)
		{
			DG.Tweening.Core.TweenerCore<Vector3, Vector3, DG.Tweening.Plugins.Options.VectorOptions> t = DOTween.To(()=> gameObject.transform.localScale, x=> gameObject.transform.localScale = x, new Vector3(oScale.x * scaleAnimationRatio, oScale.y * scaleAnimationRatio, oScale.z), 0.1f);
			t.SetEase(Ease.InSine);
			t.Play();

			if (coll2D != null)
			{
				// The collider grows by the inverse ratio so the hit area keeps its world size
				// while the object shrinks. For example, size 1 with ratio 0.9 becomes about 1.11,
				// which at scale 0.9 is about 1.0.
				coll2D.size = collSize / scaleAnimationRatio;
			}
			else if (coll != null)
			{
				coll.size = collSize / scaleAnimationRatio;
			}
		}

		// The button sound plays on press if either flag is set.
		if (scaleAnimation || playDefaultSound)
		{
			UIController.shared.audioManager.PlayButtonSound ();
		}
	}
		
	protected virtual void OnButtonUp(bool byTouch)
	{
		if(scaleAnimation == true)
		{
			// Release eases back to the resting scale over 0.35 s with a bounce, while the
			// collider returns to its stored size at once.
			DG.Tweening.Core.TweenerCore<Vector3, Vector3, DG.Tweening.Plugins.Options.VectorOptions> t = DOTween.To(()=> gameObject.transform.localScale, x=> gameObject.transform.localScale = x, oScale, 0.35f);
			t.SetEase(Ease.OutBounce);
			t.Play();

			if (coll2D != null)
			{
				coll2D.size	=	collSize;
			}
			else if (coll != null)
			{
				coll.size	=	collSize;
			}
		}
	}

	protected virtual void OnButtonSwipeOut()
	{
		if(scaleAnimation == true)
		{
			// Swipe-out returns to rest faster and without a bounce, and nothing is raised.
			DG.Tweening.Core.TweenerCore<Vector3, Vector3, DG.Tweening.Plugins.Options.VectorOptions> t = DOTween.To(()=> gameObject.transform.localScale, x=> gameObject.transform.localScale = x, oScale, 0.1f);
			t.SetEase(Ease.OutSine);
			t.Play();
			if (coll2D != null)
			{
				coll2D.size	=	collSize;
			}
			else if (coll != null)
			{
				coll.size	=	collSize;
			}
		}
	}
}
