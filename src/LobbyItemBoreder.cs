/*
 * Slides a focus frame mesh to a target Transform while morphing its outline between three preset
 * vertex sets. FocusTo records the target and the vertex set, and Update then lerps position and
 * vertices over timeLength seconds; calls made during a tween are ignored. Init jumps straight to
 * the target first, so the tween that follows has nothing to cover. When a tween ends, LateUpdate
 * snaps to the target once more and a pending touch selection goes on to TouchController.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Controller;

public class LobbyItemBoreder : MonoBehaviour
{
    public enum BorderType
    {
        Small,
        Medium,
        Large
    }

    public float timeLength = 0.5f;
    
    public Vector3[] vertices1;
    public Vector3[] vertices2;
    public Vector3[] vertices3;

    private Mesh mesh;
    private Transform _target;
    private bool checkPos;

    public bool isPlaying;
    private float playTime;
    private Vector3 lastPos;
    private Vector3 targetPos;
    private Vector3[] lastVertices;
    private Vector3[] targetVertices;
    private Vector3[] currentVertices;

    private void Awake()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        // vertices1 to vertices3 need at least this many entries, because Update indexes them up
        // to the mesh's vertex count.
        currentVertices = new Vector3[ mesh.vertices.Length ];
    }

    void Update()
    {
        if ( !isPlaying )
        {
            return;
        }

        // rate is taken before playTime grows, so the last frame runs with rate just over 1, which
        // Lerp clamps to land exactly on target. For example, with 0.5 s and 0.2 s frames the
        // rates go 0, 0.4, 0.8, 1.2, and then the tween stops.
        float rate = playTime / timeLength;

        for ( int i = 0; i < mesh.vertices.Length; ++i )
        {
            currentVertices[ i ] = Vector3.Lerp( lastVertices[ i ], targetVertices[ i ], rate );
        }

        mesh.vertices = currentVertices;

        transform.position = Vector3.Lerp( lastPos, new Vector3( _target.position.x, _target.position.y, transform.position.z ), rate );

        playTime += Time.deltaTime;

        if ( rate > 1f )
        {
            isPlaying = false;

            lastPos = transform.position;
            lastVertices = mesh.vertices;

            checkPos = true;

			// A touch selection waits for the border to arrive before the next view opens.
			if( TouchController.ins.touchItem )
			{
				TouchController.ins.touchItem = false;
				TouchController.ins.TouchNextView();
			}
        }
    }

    void LateUpdate()
    {
        // Runs after the tween's final Update to pick up a target that moved in the meantime.
        if ( checkPos )
        {
            lastPos = SetTargetPosition( _target );
            transform.position = lastPos;
            checkPos = false;
        }
    }

    public void Init( Transform target, BorderType type )
    {
        lastPos = SetTargetPosition( target );
        SetTargetVertices( type );

        // Copied so that lastVertices does not share the preset array.
        lastVertices = (Vector3[])targetVertices.Clone();

        transform.position = lastPos;
        mesh.vertices = lastVertices;

        checkPos = true;

        FocusTo( target, type );
    }

    public void FocusTo( Transform target, BorderType type )
    {
        if ( isPlaying )
        {
            return;
        }

        SetTargetPosition( target );
        SetTargetVertices( type );

        isPlaying = true;

        playTime = 0f;
    }

    public void Correction()
    {
        lastPos = SetTargetPosition( _target );
        transform.position = lastPos;
    }
    
    private void SetTargetVertices( BorderType type )
    {
        if( type == BorderType.Small )
        {
            targetVertices = vertices1;
        }
        else if( type == BorderType.Medium )
        {
            targetVertices = vertices2;
        }
        else if( type == BorderType.Large )
        {
            targetVertices = vertices3;
        }
    }

    /// <summary>
    /// Keeps the border's own z, so only x and y follow the target.
    /// </summary>
    private Vector3 SetTargetPosition( Transform target )
    {
        _target = target;
        targetPos = new Vector3( target.position.x, target.position.y, transform.position.z );

        return targetPos;
    }
}
