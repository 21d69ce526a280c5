/*
 * Builds a fan-shaped 2D view mesh around the object and keeps a list of targets that are in range
 * with no obstacle in between. Start creates the mesh and launches a coroutine that refreshes
 * visibleTargets every 0.01 s. drawFieldOfView runs once at start, then each frame only while the
 * parent PlayerMovement is moving or in a vent. The mesh comes from evenly spaced rays, refined
 * where neighbouring rays disagree, with the points joined into a triangle fan around the local
 * origin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldOfView2 : MonoBehaviour
{
    public float viewRadius;
    [Range(0, 360)] public float viewAngle = 360;
    public LayerMask targetMask;
    public LayerMask obstacleMask;
    public List<Transform> visibleTargets = new List<Transform>();
    /// <summary>
    /// Rays per degree: viewAngle 360 with 0.5 gives 180 steps and 181 rays.
    /// </summary>
    public float meshResloution;
    public MeshFilter viewMeshfilter;
    private Mesh viewMesh;

    /// <summary>
    /// Number of bisection passes in FindEdge; each pass halves the angular gap between two
    /// disagreeing rays.
    /// </summary>
    public int edgeResolveItteration;
    /// <summary>
    /// Distance difference between neighbouring hits above which they count as separate surfaces.
    /// </summary>
    public float edgeDstThreshhold;

    private PlayerMovement player;
    // Start is called before the first frame update
    void Start()
    {
        viewMesh = new Mesh();
        viewMesh.name = "View Mesh";
        viewMeshfilter.mesh = viewMesh;
        StartCoroutine("FindTargetWithDly",.01f);

        player = GetComponentInParent<PlayerMovement>();

        transform.rotation = new Quaternion(0, 0, 0, 0);
        drawFieldOfView();
    }

    private void Update()
    {
        // The mesh stays as last drawn while the player stands still outside a vent.
        if(!player.isMoving && !player.inVent) return;
        transform.rotation = new Quaternion(0, 0, 0, 0);
        drawFieldOfView();
    }

    private IEnumerator FindTargetWithDly(float dly)
    {
        while (true)
        {
            yield return new WaitForSeconds(dly);
            FindVisibleTargets();
        }
    }

    private void FindVisibleTargets()
    {
        // Rebuilt from scratch on each pass, so a target drops out as soon as it leaves range or
        // becomes blocked.
        visibleTargets.Clear();
        Collider2D[] targetInSightRadius = Physics2D.OverlapCircleAll(transform.position,viewRadius,targetMask);

        foreach (Collider2D target in targetInSightRadius)
        {
            Transform targetTransform = target.transform;
            Vector2 dirToTarget = (targetTransform.position - transform.position).normalized;

            float distToTarget = Vector2.Distance(transform.position, targetTransform.position);

            // A target counts as visible only if no obstacleMask collider lies on the straight
            // line to it.
            if (!Physics2D.Raycast(transform.position,dirToTarget,distToTarget,obstacleMask))
            {
                visibleTargets.Add(targetTransform);
            }
        }
    }

    //Draw our field of viw by main code
    public void drawFieldOfView()
    {
        int stepCount = Mathf.RoundToInt(viewAngle * meshResloution);
        float stepAngleSize = viewAngle / stepCount;
        List<Vector3> viewPoints = new List<Vector3>();
        viewCastInfo prevViewCast = new viewCastInfo();

        for (int i = 0; i <= stepCount; i++)
        {
            // Angles start half the view angle before the y euler angle and step across it; with
            // 360 degrees and y at 0 they run from -180 to 180.
            float angle = transform.eulerAngles.y - viewAngle / 2 + stepAngleSize * i;
            viewCastInfo newViewCast = ViewCast(angle);

            if (i > 0)
            {
                bool edgeDstThreshHoldExceeded = Mathf.Abs(prevViewCast.dist - newViewCast.dist) > edgeDstThreshhold;

                // An edge lies between this ray and the previous one when exactly one of them hit,
                // or when both hit at distances differing by more than edgeDstThreshhold.
                if (prevViewCast.hit != newViewCast.hit || (prevViewCast.hit && newViewCast.hit) & edgeDstThreshHoldExceeded)
                {
                    EdgeInfo edge = FindEdge(prevViewCast, newViewCast);
                    // FindEdge leaves a point at zero when bisection never moved that side, and
                    // such points are skipped.
                    if (edge.pointA != Vector3.zero) viewPoints.Add(edge.pointA);
                    if (edge.pointB != Vector3.zero) viewPoints.Add(edge.pointB);
                }
            }

            viewPoints.Add(newViewCast.point);
            prevViewCast = newViewCast;
        }


        // photo mesh with the info
        int vertexCount = viewPoints.Count + 1;
        Vector3[] vertices = new Vector3[vertexCount];
        int[] triangles = new int[(vertexCount - 2) * 3];

        vertices[0] = Vector2.zero;
        for (int y = 0; y < vertexCount - 1; y++)
        {
            // Points are in world space, so they are converted to this transform's local space to
            // match the centre vertex at zero.
            vertices[y + 1] = transform.InverseTransformPoint(viewPoints[y]);

            if (y < vertexCount - 2)
            {
                triangles[y * 3] = 0;
                triangles[y * 3 + 1] = y + 1;
                triangles[y * 3 + 2] = y + 2;
            }
        }

        // Clearing first means the new, possibly shorter, vertex array is never checked against
        // the previous triangle indices.
        viewMesh.Clear();
        viewMesh.vertices = vertices;
        viewMesh.triangles = triangles;
        viewMesh.RecalculateNormals();
    }

    /// <summary>
    /// Bisects between two rays. A midpoint that matches the min ray (same hit state, close
    /// distance) moves the lower bound up; any other moves the upper bound down, so the two
    /// returned points straddle the edge.
    /// </summary>
    EdgeInfo FindEdge(viewCastInfo minViewCast, viewCastInfo maxViewCast)
    {
        float minAngle = minViewCast.angle;
        float maxAngle = maxViewCast.angle;
        Vector3 minPoint = Vector3.zero;
        Vector3 maxPoint = Vector3.zero;

        for (int i = 0; i < edgeResolveItteration; i++)
        {
            float angle = (minAngle + maxAngle) / 2;
            viewCastInfo newViewcast = ViewCast(angle);

            bool edgeDstThreshHoldExceeded = Mathf.Abs(minViewCast.dist - newViewcast.dist) > edgeDstThreshhold;
            if (newViewcast.hit == minViewCast.hit && !edgeDstThreshHoldExceeded)
            {
                minAngle = angle;
                minPoint = newViewcast.point;
            }
            else
            {
                maxAngle = angle;
                maxPoint = newViewcast.point;
            }
        }

        return new EdgeInfo(minPoint,maxPoint);
    }

    /// <summary>
    /// Result of one ray: whether it hit, where it ended (the hit point or the point at full
    /// radius), its length and its angle.
    /// </summary>
    public struct viewCastInfo
    {
        public bool hit;
        public Vector3 point;
        public float dist;
        public float angle;

        public viewCastInfo(bool _hit , Vector3 _point, float _dist , float _angle)
        {
            hit = _hit;
            point = _point;
            dist = _dist;
            angle = _angle;
        }
    }

    public struct EdgeInfo
    {
        public Vector3 pointA;
        public Vector3 pointB;

        public EdgeInfo(Vector3 _pointA , Vector3 _pointB)
        {
            pointA = _pointA;
            pointB = _pointB;
        }
    }

    viewCastInfo ViewCast(float globalAngle)
    {
        Vector3 dir = DirFromAngle(globalAngle, true);

        // On a miss, the ray ends at viewRadius along the direction, with the full radius as its
        // distance.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, viewRadius, obstacleMask);

        if (hit.collider != null)
        {
            return new viewCastInfo(true,hit.point,hit.distance,globalAngle);
        }
        else
        {
            return new viewCastInfo(false,transform.position+dir*viewRadius,viewRadius,globalAngle);
        }
    }

    public Vector3 DirFromAngle(float angleInDegrees, bool angleIsGlobal)
    {
        //angelis global mean use the global angle 
        if (!angleIsGlobal)
        {
            angleInDegrees -=transform.eulerAngles.z;

        }
        // Angles are measured clockwise from +y: 0 gives (0,1) and 90 gives (1,0).
        return new Vector2(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
    }
}
