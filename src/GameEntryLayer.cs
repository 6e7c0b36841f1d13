/*
 * Plays an entry animation. A camera renders into a screen-sized texture shown on a full-screen
 * quad, while a circle placed near the player grows over 0.9 seconds. When the tween ends,
 * everything is hidden and the game controller is told the entry is finished. The render texture
 * is created on the first run, reused afterwards, and freed in OnDestroy.
 */
using UnityEngine;
using DG.Tweening;

public class GameEntryLayer : MonoBehaviour
{
    public GameObject   maskCircle;
    public GameObject   darkQuad;
    public Camera       camera;
    private RenderTexture renderTexture;

    private GameController gameController;

    public void DisableGameEntryAnimation()
    {
        gameObject.SetActive(false);
    }

    public void StartGameEntryAnim(Player player , GameController aGameController)
    {
        gameObject.SetActive(true);
        gameController = aGameController;

        Vector2 pos = Vector2.zero;
        // Moves the circle centre 0.22 units toward the direction the player's piece faces. Any
        // other direction leaves it on the player.
        switch(player.attachedPiece.facingDirection){
            case RenleDex.TTDirection.TTUp:
                pos.y = 0.22f;
                break;
            case RenleDex.TTDirection.TTRight:
                pos.x = 0.22f;
                break;
            case RenleDex.TTDirection.TTDown:
                pos.y = -0.22f;
                break;
            case RenleDex.TTDirection.TTLeft:
                pos.x = -0.22f;
                break;            
            default: break;
        }
        
        // Created once at the current screen size, then linked to the camera and to the quad's
        // material.
        if(renderTexture == null){
            renderTexture = new RenderTexture(Screen.width , Screen.height , 16 , RenderTextureFormat.ARGB32);
            renderTexture.Create();
            camera.targetTexture = renderTexture;
            darkQuad.GetComponent<MeshRenderer>().material.mainTexture = renderTexture;
        }

        float camSensorRatio = ((float) Screen.height/ (float)Screen.width);

        MeshFilter meshFilter = darkQuad.GetComponent<MeshFilter>();
        // Stretches the quad over the whole orthographic view, with its corners at plus or minus
        // half the width and height.
        meshFilter.mesh.vertices = new Vector3[] {
            new Vector3(-Device.orthoScreenWidth/2 , -Device.orthoScreenHeight/2 , 0), //0
            new Vector3(Device.orthoScreenWidth/2 , Device.orthoScreenHeight/2 , 0), //1
            new Vector3(Device.orthoScreenWidth/2 , -Device.orthoScreenHeight/2 , 0), //2
            new Vector3(-Device.orthoScreenWidth/2 , Device.orthoScreenHeight/2 , 0), //3
        };
        
        maskCircle.transform.position = player.worldPosition + (Vector3)pos;
        maskCircle.SetActive(true);
        darkQuad.SetActive(true);
        camera.gameObject.SetActive(true);

        // When the player is more than 2 units from the centre horizontally, the circle ends at
        // scale 25 instead of 18.
        float endScale = 18;
        if(Mathf.Abs(player.worldPosition.x) > 2){
            endScale = 25;
        }
        maskCircle.transform.localScale = new Vector3(1.6f , 1.6f , 1);
        maskCircle.transform.DOScale(new Vector3(endScale , endScale , 1) , 0.9f).OnComplete(EntryComplete).SetEase(Ease.Linear);
    }
    
    /// <summary>
    /// Runs from the tween's OnComplete. It frees the texture's GPU memory but keeps the object for
    /// the next run.
    /// </summary>
    private void EntryComplete()
    {
        renderTexture.Release();
        maskCircle.gameObject.SetActive(false);
        darkQuad.gameObject.SetActive(false);
        camera.gameObject.SetActive(false);

        gameController.EntryComplete();
    }

    void OnDestroy()
    {
        if(renderTexture != null){
            renderTexture.Release();
            Destroy(renderTexture);
        }
    }
}
