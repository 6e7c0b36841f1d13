/*
 * Adds a spinning loading ring to a modified button: while loading, the label is hidden, the
 * button is inactive and the ring turns.
 */
using UnityEngine;

public class TTButtonModifierLoading : TTButtonModifier
{
    public GameObject loadingRing;

    bool isLoading = false;

    public void SetLoading( bool shouldBeLoading )
    {
        if ( loadingRing == null )
        {
            Debug.LogError( "TTLoadingButton: Loading ring is null!" );
            return;
        }

        isLoading = shouldBeLoading;

        if ( isLoading )
        {
            if ( buttonLabel != null )
            {
                buttonLabel.gameObject.SetActive( false );
            }
            button.isActive = false;
        }
        else
        {
            if ( buttonLabel != null )
            {
                buttonLabel.gameObject.SetActive( true );
            }

            // Leaving the loading state re-enables the button only if SetButtonEnabled last
            // allowed it, so a disabled button stays disabled.
            if ( buttonEnabled )
            {
                button.isActive = true;
            }
        }

        loadingRing.SetActive( isLoading );
    }

    void Update()
    {
        if ( isLoading )
        {
            Vector3 ringRot = loadingRing.transform.localEulerAngles;
            // Turns the ring by -100 degrees per second about z.
            ringRot.z -= 100f * Time.deltaTime;
            if ( ringRot.z > 720f )
            {
                ringRot.z -= 720f;
            }
            loadingRing.transform.localEulerAngles = ringRot;
        }
    }
}
