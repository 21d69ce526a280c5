/*
 * Rebuilds a 2D view mesh every frame from 50 raycasts fanned around the parent's position. Each
 * ray ends at its first hit in layerMask or at 100 units. Start shifts this object by the negative
 * of the parent's x and y, because the vertices are built from world positions rather than local
 * ones.
 */
using UnityEngine;

public class FieldofView : MonoBehaviour
{
    public LayerMask layerMask;
    private int[] values = { 1,2,3,4,5,6,7,8,9,10};
    private Mesh mesh;
    private Vector3 origin;

    private void Start()
    {
        for(int i=0; i<values.Length; i++)
        {
            values[i] = values[i] + 20;
        }
        transform.position += new Vector3(-transform.parent.position.x, -transform.parent.position.y, 0);
        mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;
    }

    private void Update()
    {

        float FOV = 420f;
        SetOrigin(transform.parent.position);
        int RAY_COUNT = 50;
        float starAngle = 0;
        // Each ray steps 420/50 = 8.4 degrees clockwise, so the first and last rays are 411.6
        // degrees apart, more than a full turn.
        float loadAngle = FOV / RAY_COUNT;
        float RAYDIST = 100f;
        Vector3[] vertices = new Vector3[(RAY_COUNT + 1) + 1];
        Vector2[] uv = new Vector2[vertices.Length];
        int[] triangles = new int[RAY_COUNT * 3];

        vertices[0] = origin;
        int vertexIndex = 1;
        int triangleIndex = 0;

        for (int i = 0; i < RAY_COUNT; i++)
        {
            Vector3 vertex = origin + GetVectorFromAngle(starAngle) * RAYDIST;
            RaycastHit2D raycastHit2D = Physics2D.Raycast(origin, GetVectorFromAngle(starAngle), RAYDIST, layerMask);
            if (raycastHit2D.collider == null)
            {
                vertex = origin + GetVectorFromAngle(starAngle) * RAYDIST;
            }
            else
            {
                vertex = (Vector3)raycastHit2D.point;
            }
            
            vertices[vertexIndex] = vertex;

            // The first ray has no previous vertex, so triangle slots 0 to 2 stay zero while the
            // index still advances; the 49 real triangles join vertex 0 to consecutive rays.
            if (i > 0)
            {
                triangles[triangleIndex + 0] = 0;
                triangles[triangleIndex + 1] = vertexIndex - 1;
                triangles[triangleIndex + 2] = vertexIndex;

            }

            vertexIndex++;
            triangleIndex += 3;
            starAngle -= loadAngle;
        }
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;

    }

    public Vector3 GetVectorFromAngle(float angle)
    {
        float angleRad = angle * Mathf.Deg2Rad;
        // Angle 0 points along +x and grows anticlockwise; the loop subtracts, so the rays sweep
        // clockwise.
        return new Vector3(Mathf.Cos(angleRad), Mathf.Sin(angleRad));
    }

    public void SetOrigin(Vector3 origin)
    {
        this.origin = origin;
    }

}
