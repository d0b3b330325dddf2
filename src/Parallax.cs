/*
 * Scrolls the main texture's y offset down 0.08 each frame on the shared material.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {
	private Vector2 savedOffset;
    public Renderer renderer;
	private float y;

    void Start () {
    }
	
	void Update () {
        y -= 0.08f;
        Vector2 offset = new Vector2(savedOffset.x, y);
        renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
    }
}
