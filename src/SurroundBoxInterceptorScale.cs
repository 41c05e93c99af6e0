/*
 * Places tutorial overlay pieces around a target element, either found by name or assigned in the
 * inspector. A temporary child of the target is moved to local offsets of ±0.5 and its world
 * position is read back, giving edge midpoints and corners of the target's unit box in world
 * space. Four interceptors go to the left, bottom, right and top midpoints, and the button parent
 * goes to the point the pivot picks. Each moved transform keeps its own z.
 */
using UnityEngine;

public class SurroundBoxInterceptorScale : MonoBehaviour
{
    // -------------------------------------------------------------------------
    [SerializeField]
    Transform _buttonBackGroundToSurround;
    // -------------------------------------------------------------------------
    [SerializeField]
    Transform _interceptorLeft;
    [SerializeField]
    Transform _interceptorRight;
    // -------------------------------------------------------------------------
    [SerializeField]
    Transform _interceptorUp;
    [SerializeField]
    Transform _interceptorDown;
    // -------------------------------------------------------------------------
    [SerializeField]
    Transform _tapItemButtonGUIParent;

    // - PUBLIC METHODS---------------------------------------------------------
    public bool Initialize( string gameObjectName, TutorialPivot pivot )
    {
        GameObject buttonBackGroundGO = null;
        // Looks up the target by scene object name; on no match the method logs, leaves the
        // current target unchanged and returns false.
        buttonBackGroundGO = GameObject.Find( gameObjectName );
        if( buttonBackGroundGO == null )
        {
            DebugController.NonErrorDebugLog( "Cannot find game object by name: " + gameObjectName );
            return false;
        }
        else
        {
            _buttonBackGroundToSurround = buttonBackGroundGO.transform;
            // Runs placement against the newly found target; true means the name resolved, not
            // that any interceptor moved.
            Initialize( pivot );
        }
        return true;
    }

    public void Initialize(TutorialPivot pivot)
    {
        // Helper whose local position is set to unit-box offsets so Unity converts them to world
        // space; with an unrotated target at x 10 and scale x 4, local x -0.5 reads back as world
        // x 8.
        GameObject referenceGO = new GameObject();
        referenceGO.transform.parent = _buttonBackGroundToSurround;
        referenceGO.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        // Interceptors move only when all four are assigned; otherwise only the button parent is
        // placed.
        if( _interceptorLeft != null && _interceptorRight != null &&
            _interceptorUp != null && _interceptorDown != null )
        {
            referenceGO.transform.localPosition = new Vector3( -0.5f, 0.0f, 0.0f );
            _interceptorLeft.position = new Vector3(
                referenceGO.transform.position.x, referenceGO.transform.position.y, _interceptorLeft.position.z );

            referenceGO.transform.localPosition = new Vector3( 0.0f, -0.5f, 0.0f );
            _interceptorDown.position = new Vector3(
                referenceGO.transform.position.x,  referenceGO.transform.position.y, _interceptorDown.position.z );

            referenceGO.transform.localPosition = new Vector3( 0.5f, 0.0f, 0.0f );
            _interceptorRight.position = new Vector3(
                referenceGO.transform.position.x, referenceGO.transform.position.y, _interceptorRight.position.z );

            referenceGO.transform.localPosition = new Vector3( 0.0f, 0.5f, 0.0f );
            _interceptorUp.position = new Vector3(
                referenceGO.transform.position.x, referenceGO.transform.position.y, _interceptorUp.position.z );
        }

        switch( pivot )
        {
            // Any pivot not listed below, as well as BottomRight, uses the bottom-right corner.
            case TutorialPivot.BottomRight:
            default:
                referenceGO.transform.localPosition = new Vector3( 0.5f, -0.5f, 0.0f );
                break;
            case TutorialPivot.TopRight:
                referenceGO.transform.localPosition = new Vector3(0.5f, 0.5f, 0.0f);
                break;
            case TutorialPivot.MidLeft:
                referenceGO.transform.localPosition = new Vector3(-0.5f, 0.0f, 0.0f);
                break;
            case TutorialPivot.MidRight:
                referenceGO.transform.localPosition = new Vector3(0.5f, 0.0f, 0.0f);
                break;
        }

        Vector3 bufferPos = referenceGO.transform.position;
        bufferPos.z = _tapItemButtonGUIParent.position.z;
        _tapItemButtonGUIParent.position = bufferPos;

        // Removes the helper so repeated calls do not pile up extra children under the target.
        Destroy( referenceGO );
    }
}
