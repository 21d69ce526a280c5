/*
 * Draws one green UI quad whose right edge moves outward with real time, and rebuilds the mesh
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeshMaskUI : MaskableGraphic
{
    protected override void OnPopulateMesh(VertexHelper vertexHelper)
    {
        vertexHelper.Clear();
        Vector3 p0 = new Vector3(0, 0);
        Vector3 p1 = new Vector3(0, 50);
        // The right edge grows ten units per second of real time: after 3 seconds it is at 50 + 3
        // * 10 = 80.
        Vector3 p2 = new Vector3(50 + Time.realtimeSinceStartup * 10f, 0);
        Vector3 p3 = new Vector3(50 + Time.realtimeSinceStartup * 10f, 50);
        // The vertices are listed bottom-left, top-left, top-right, bottom-right, so they go
        // around the quad in order.
        vertexHelper.AddUIVertexQuad(new []
        {
            new UIVertex() { position = p0, color = Color.green },
            new UIVertex() { position = p1, color = Color.green },
            new UIVertex() { position = p3, color = Color.green },
            new UIVertex() { position = p2, color = Color.green },
        });
    }

    void Update()
    {
        // Only used to test animation
        SetVerticesDirty();
    }
}
