/*
 * Scrolls one material's texture offset at uvAnimationRate units per second in LateUpdate. The
 * bump map moves by the same offset when ScrollBump is on.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";
    public bool ScrollBump = true;
    public string bumpName = "_BumpMap";
    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        // The offset accumulates without bound. With the default rate (1, 0) it reaches (2.5, 0)
        // after 2.5 seconds.
        uvOffset += uvAnimationRate * Time.deltaTime;
        Material material = GetComponent<Renderer>().materials[materialIndex];
        material.SetTextureOffset(textureName, uvOffset);
        if (ScrollBump)
        {
            material.SetTextureOffset(bumpName, uvOffset);
        }
    }
}
