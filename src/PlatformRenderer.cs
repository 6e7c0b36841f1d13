/*
 * Builds the look of one platform once and then shows it as a single textured quad. Init first
 * lays out bevel strips and corner sprites for the outline pieces and fills the body with a mesh
 * triangulated from the pieces' inner points. It then places a randomly offset surface texture and
 * renders everything with an offscreen orthographic camera into a RenderTexture sized from the
 * outline bounds. That texture goes on renderedImage and the source objects are destroyed. The
 * RenderTexture lives until this component is destroyed, when OnDestroy releases it.
 */
using System.Collections.Generic;
using UnityEngine;
using RenleDex;

public class PlatformRenderer : MonoBehaviour {
    Platform platform;
    GameResources gameResources;

    public GameObject bevelEmbossParent;
    public GameObject textureObject;
    public GameObject renderedImage;
    public GameObject renderedParts;
    public Camera tempCamera;
    public GameObject platformMainBody;
    public MeshRenderer platformBodyTexture;

    /// <summary>
    /// Outline vertices for the body mesh, collected in piece order by ConstructPlatform.
    /// </summary>
    private List<Vector2> innerPoints = new List<Vector2>();
    private Vector3 globalPos;
    private RenderTexture renderTexture;

    public void Init(Platform aPlatform, Vector3 aGlobalPos) {
        // The scene must contain a GameResources object, whose sprites and materials supply the
        // mask, bevels and corners used below.
        gameResources = FindObjectOfType<GameResources>();
		platformBodyTexture.material = gameResources.platformBodyMaskMaterial;

        platform = aPlatform;
        globalPos = aGlobalPos;

        // The geometry is built before the camera renders, since the render captures those
        // objects.
        ConstructPlatform();

        Rect newBounds = platform.bounds;
        float fudgeFactor = 1.01f;

        // An orthographic size is half the visible height, so the camera covers the bounds' height
        // plus 1% padding; the width follows the aspect of the target texture, which matches the
        // bounds.
        tempCamera.orthographicSize = fudgeFactor * newBounds.height / 2;
        Vector2 centerPos = newBounds.center;
        tempCamera.transform.localPosition = new Vector3(centerPos.x, centerPos.y, tempCamera.transform.position.z);

        Vector3 texturePos = newBounds.center;
        texturePos.z = -0.1f;

        // xTar and yTar are how much larger the texture is than the bounds. Shifting by a random
        // fraction of up to half that keeps it covering the platform while varying which part
        // shows; a texture 10 wide over bounds 6 wide moves between -2 and 2.
        float xTar = textureObject.GetComponent<Renderer>().bounds.size.x - newBounds.size.x;
        float yTar = textureObject.GetComponent<Renderer>().bounds.size.y - newBounds.size.y;
        texturePos.x += xTar * Random.Range(-0.5f, 0.5f);
        texturePos.y += yTar * Random.Range(-0.5f, 0.5f);
        textureObject.transform.localPosition = texturePos;

        // Disabled so it renders only on the explicit Render call below, not every frame.
        tempCamera.GetComponent<Camera>().enabled = false;

        // 200 pixels per world unit, so bounds of 3 by 1.5 give a 600 by 300 texture; the cast
        // drops any fraction.
        int w = (int)(newBounds.size.x * 200);
        int h = (int)(newBounds.size.y * 200);

        renderTexture = new RenderTexture(w, h, 32, RenderTextureFormat.ARGB32);
        renderTexture.Create();
        tempCamera.targetTexture = renderTexture;

        RenderTexture.active = tempCamera.targetTexture;
        tempCamera.Render();

        // Once the source parts are destroyed below, the rendered result exists only in this
        // texture.
        renderedImage.GetComponent<MeshRenderer>().material.mainTexture = renderTexture;

        // The quad uses the same 1% padding as the camera, so the captured image maps onto it at
        // its original scale.
        float xScale = (newBounds.size.x / 2f) * fudgeFactor;
        float yScale = (newBounds.size.y / 2f) * fudgeFactor;
        renderedImage.GetComponent<MeshFilter>().mesh.vertices = new Vector3[] {
            new Vector3 (-xScale, -yScale, 0),
            new Vector3 (xScale, yScale, 0),
            new Vector3 (xScale, -yScale, 0),
            new Vector3 (-xScale, yScale, 0)
        };

        float curveX = 0.5f;
        float curveY = 0.5f;

        // With curveX and curveY at 0.5 the UVs run from 0 to 1, each corner matching the vertex
        // in the same position above.
        renderedImage.GetComponent<MeshFilter>().mesh.uv = new Vector2[] {
            new Vector2 (-curveX + 0.5f, -curveY + 0.5f),
            new Vector2 (curveX + 0.5f, curveY + 0.5f),
            new Vector2 (curveX + 0.5f, -curveY + 0.5f),
            new Vector2 (-curveX + 0.5f, curveY + 0.5f)
        };

        // Unbinds the texture from the active target and the camera before the parts go;
        // DestroyImmediate removes them at once rather than at the end of the frame.
        RenderTexture.active = null;
        renderedParts.SetActive(false);
        tempCamera.targetTexture = null;
        DestroyImmediate(renderedParts);



        transform.localScale = Vector3.one;
        // Matches the position PlatformObject.UpdateWithDelta writes for a mobile platform.
        transform.localPosition =  globalPos + new Vector3(newBounds.center.x, newBounds.center.y, 0);
    }

    void CorrectGlobalPosition() {
        Rect newBounds = platform.bounds;
    }

    void ConstructPlatform() {
        bevelEmbossParent.transform.localPosition = new Vector3(0f, 0f, -0.5f); // Bevel and emboss around 100 units underneath
        bevelEmbossParent.name = "BevelEmboss";
        bevelEmbossParent.layer = platformMainBody.layer;
        platformMainBody.transform.localPosition = new Vector3(0f, 0f, -0.25f); // push the flat platform around 50 units underneath

        #region Construct Bevel/Emboss View
        List<PlatformPiece> pieces = platform.pieces;
        for (int i = 0; i < pieces.Count; i++) {
            PlatformPiece curPiece = pieces[i];
            // Inner points
            if (curPiece.isStraight) {
                // Straight pieces add both ends and corners add only their inner point, in outline
                // order.
                innerPoints.Add(curPiece.start);
                innerPoints.Add(curPiece.end);
            }
            else {
                innerPoints.Add(curPiece.innerPoint);
            }

            if (curPiece.isStraight) {
                // The skip comes after the inner points are added, so a right-facing edge still
                // shapes the body even without its strip.
                if (gameResources.disableRightStraightBevelEmboss && curPiece.facingDirection == TTDirection.TTRight) {
                    continue;
                }
                float thickness = 0.125f;
                // Only TTDark straight pieces get the shadow line; every other light type uses the
                // light line.
                Material mat = curPiece.lightType == TTLightType.TTDark ? gameResources.lineShadow : gameResources.lineLight;
				Vector2 dims = new Vector2((float)curPiece.coordLength, -1f);
                GameObject lightBevel = Utils.GameObjectWithTexture(null, mat, dims, thickness);
                lightBevel.transform.parent = bevelEmbossParent.transform;
                lightBevel.layer = bevelEmbossParent.layer;

                GameObject parentContainer = new GameObject();
                lightBevel.transform.parent = parentContainer.transform;
                // Shifting the strip down by half its texture height inside the container puts it
                // on the side opposite the facing direction once the container is rotated.
                float locY = -(mat.mainTexture.height / Constants.PixelsPerUnit) * 0.5f;
                lightBevel.transform.localPosition = new Vector3(0f, locY, 0f);
                parentContainer.transform.parent = bevelEmbossParent.transform;

                // The container sits at the edge's midpoint and is turned so its up axis points
                // the way the edge faces.
                parentContainer.transform.localPosition = (curPiece.start + curPiece.end)/2f;
                switch (curPiece.facingDirection) {
                    case TTDirection.TTDown:
                        parentContainer.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                        break;
                    case TTDirection.TTLeft:
                        parentContainer.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                        break;
                    case TTDirection.TTRight:
                        parentContainer.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
                        break;
                    case TTDirection.TTUp:
                        parentContainer.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                        break;
                }

            }
            else {
                // Each corner gets a bevel sprite under the bevel parent and a convex or concave
                // face sprite under the body, both at the inner point and with the same rotation.
                GameObject innerCorner = new GameObject();
                innerCorner.transform.parent = bevelEmbossParent.transform;
                SpriteRenderer innerCornerRenderer = innerCorner.AddComponent<SpriteRenderer>();
                innerCorner.layer = bevelEmbossParent.layer;
                innerCorner.transform.localPosition = curPiece.innerPoint;

                GameObject frontCorner = new GameObject();
                frontCorner.AddComponent<SpriteRenderer>().sprite = curPiece.isConvex ? gameResources.convexCorner : gameResources.concaveCorner;
                frontCorner.transform.parent = platformMainBody.transform;
                frontCorner.transform.localPosition = curPiece.innerPoint;
                frontCorner.layer = platformMainBody.layer;

                // A light type not listed here leaves the bevel sprite empty.
                switch (curPiece.lightType) {
                    case TTLightType.TTLight:
                        innerCornerRenderer.sprite = curPiece.isConvex ? gameResources.convexLight : gameResources.concaveLight;
                        break;
                    case TTLightType.TTDark:
                        innerCornerRenderer.sprite = curPiece.isConvex ? gameResources.convexDark : gameResources.concaveDark;
                        break;
                    case TTLightType.TTDarkToLight:
                        innerCornerRenderer.sprite = curPiece.isConvex ? gameResources.convexDarkToLight : gameResources.concaveDarkToLight;
                        break;
                    case TTLightType.TTLightToDark:
                        innerCornerRenderer.sprite = curPiece.isConvex ? gameResources.convexLightToDark : gameResources.concaveLightToDark;
                        break;
                    default:
                        break;
                }
                switch (curPiece.facingDirection) {
                    case TTDirection.TTRightUp:
                        innerCorner.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                        frontCorner.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                        break;
                    case TTDirection.TTRightDown:
                        innerCorner.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
                        frontCorner.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
                        break;
                    case TTDirection.TTLeftDown:
                        innerCorner.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                        frontCorner.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                        break;
                    case TTDirection.TTLeftUp:
                        innerCorner.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                        frontCorner.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                        break;
                    default:
                        break;
                }         
            }
        }
        #endregion

        // Edges as index pairs that close the loop: three points give 0,1, 1,2, 2,0.
        List<int> indices = new List<int>();
        for (int i = 0; i < innerPoints.Count; i++) {
            indices.Add(i);
            if (i == innerPoints.Count - 1) {
                indices.Add(0);
            } else {
            indices.Add(i + 1);
        }
    }

        List<Vector3> vertices = new List<Vector3>(innerPoints.Count);
        for (int i = 0; i < innerPoints.Count; i++) {
            vertices.Add(innerPoints[i]);
        }

        Triangulator Tr = new Triangulator(vertices, indices, new Vector3(0, 0, -1));
        int[] triangles, normals, outlineIndices;
        Tr.Fill(out normals, out triangles, out outlineIndices);

        MeshFilter mf = platformMainBody.GetComponent<MeshFilter>();
        // A fresh mesh is created so no earlier geometry remains, then filled with the outline
        // vertices and the triangulated indices.
        mf.mesh = new Mesh();
        Mesh mesh = mf.mesh;
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles;
        mf.mesh = mesh;
    }

    void OnDestroy() {
        // The texture is created in Init and kept for renderedImage's material, so it is freed
        // only here; the null check covers a renderer whose Init never ran.
        if (renderTexture != null) {
            renderTexture.Release();
            Destroy(renderTexture);
        }
    }
}
