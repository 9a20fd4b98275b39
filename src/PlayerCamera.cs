/*
 * Keeps the main camera following the player within map limits, and lets a one-finger drag pan the
 * view while the player stands still. updateCameraLimits computes the clamp rectangle from the
 * orthographic size, the screen aspect, the map size and the on-screen pad size. getTargetPos
 * chooses between following and dragging, and Update eases the camera toward the clamped target
 * every frame. The limits must be recomputed whenever zoom or the control layout changes, which
 * zoomChanged and SettingsMenu do.
 */
using Common;
using UnityEngine;
using Common.Buttons;
public class PlayerCamera:MonoBehaviour
{
    float MAX_DIFF_X;
    float MAX_DIFF_Y;
    Transform cameraTransform;
    int mapWidth,mapHeight;
    float cameraWidth,cameraHeight;
    float cameraMinX,cameraMaxX,cameraMinY,cameraMaxY;

    bool _touching;
    Vector2 _lastTouch;
    public Movable movableComponent;
    void Awake()
    {
        cameraTransform=Camera.main.transform;
    }
    void Start()
    {
        movableComponent=GetComponent<Movable>();
        updateCameraLimits();
        Camera.main.transform.position=applyCameraLimits(getTargetPos());
    }
    public void updateCameraLimits()
    {
        // These are the half-extents of the view in world units; for example, size 5 at 1920×1080
        // gives a half-width of about 8.89.
        cameraWidth=Camera.main.orthographicSize*Screen.width/Screen.height;
        cameraHeight=Camera.main.orthographicSize;
        // The player may drift one fifth of a half-extent from the centre before the camera
        // follows.
        MAX_DIFF_X=cameraWidth/5;
        MAX_DIFF_Y=cameraHeight/5;
        mapWidth = Map.map.GetLength(0);
        mapHeight = Map.map.GetLength(1);
        // These limits put the view's edges at -0.5 and at map size minus 0.5 in world units.
        cameraMinX = cameraWidth-0.5f;
        cameraMaxX = mapWidth - cameraWidth-0.5f;
        cameraMinY = cameraHeight-0.5f;
        cameraMaxY = mapHeight - cameraHeight-0.5f;

        float padScale=Controls.instance.leftPad.transform.localScale.x;
        float padWidthRatio=0.13333334f/((float)Screen.width/Screen.height);
        float screenWorldWidth=Camera.main.orthographicSize*2f*Screen.width/Screen.height;
        // The limit is widened on the side the pads cover, so the map edge can scroll out from
        // under them. Control type 0 widens the side of the pads used last by twice the pad width;
        // other control types widen the right side by one pad width.
        if(Data.controlType==0)
        {
            if(Controls.instance.lastWasLeftControls)
            {
                cameraMinX-=2f*padWidthRatio*screenWorldWidth*padScale;
                cameraMinX++;
            }
            else
            {
                cameraMaxX+=2f*padWidthRatio*screenWorldWidth*padScale;
                cameraMaxX--;
            }
        }
        else
        {
            cameraMaxX+=1f*padWidthRatio*screenWorldWidth*padScale;
            cameraMaxX--;
        }
        cameraMinY-=0.13333334f*(Camera.main.orthographicSize*2f)*padScale;
        cameraMinY++;
        // On a map smaller than the view the limits cross, and swapping them keeps the clamp
        // ordered.
        if(cameraMinX>cameraMaxX)
        {
            float tmp=cameraMinX;
            cameraMinX=cameraMaxX;
            cameraMaxX=tmp;
        }
        if(cameraMinY>cameraMaxY)
        {
            float tmp=cameraMinY;
            cameraMinY=cameraMaxY;
            cameraMaxY=tmp;
        }
    }

    void Update()
    {
        Vector3 targetPos=applyCameraLimits(getTargetPos());
        // Unscaled time keeps the camera moving while timeScale is 0.
        cameraTransform.position=Vector3.Slerp(Camera.main.transform.position,targetPos,Time.unscaledDeltaTime*4);
    }
    Vector3 getTargetPos()
    {
        Vector3 targetPos;
        if(_touching)
        {
            targetPos=Camera.main.transform.position;
            // A drag ends when the player moves, when there is not exactly one touch, or when a
            // control button is held.
            _touching&=!movableComponent.isMoving;
            _touching&=Input.touchCount==1;
            _touching&=Controls.instance.buttonsDown<=0;
            if(_touching)
            {
                Vector2 touchPos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The target moves by the offset, in world space, from the point where the drag
                // began to the current pointer.
                Vector2 diff=_lastTouch-touchPos;
                targetPos+=(Vector3)diff;
            }
        }
        else
        {
            _touching=Input.touchCount==1;
            if(_touching)
            {
                _touching=!movableComponent.isMoving;
            }
            if(_touching)
            {
                _lastTouch=Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            // On the frame a drag begins, the camera still follows the player.
            targetPos=getCameraCenterPlayerPosition();
        }
        return targetPos;
    }
    Vector3 getCameraCenterPlayerPosition()
    {
        Vector3 posCamera=cameraTransform.position;
        float diffX=transform.position.x-posCamera.x;
        float diffY=transform.position.y-posCamera.y;
        // The 0.1 margin ignores small offsets; beyond it, the camera is placed so the player sits
        // exactly MAX_DIFF from the centre.
        if(diffX>=MAX_DIFF_X+0.1f)
        {
            posCamera.x=transform.position.x-MAX_DIFF_X;
        }
        else if(diffX<=-MAX_DIFF_X-0.1f)
        {
            posCamera.x=transform.position.x+MAX_DIFF_X;
        }
        if(diffY>=MAX_DIFF_Y+0.1f)
        {
            posCamera.y=transform.position.y-MAX_DIFF_Y;
        }
        else if(diffY<=-MAX_DIFF_Y-0.1f)
        {
            posCamera.y=transform.position.y+MAX_DIFF_Y;
        }
        return posCamera;
    }
    Vector3 applyCameraLimits(Vector3 pos)
    {
        if(pos.x<cameraMinX) pos.x=cameraMinX;
        else if(pos.x>cameraMaxX) pos.x=cameraMaxX;
        if(pos.y<cameraMinY) pos.y=cameraMinY;
        else if(pos.y>cameraMaxY) pos.y=cameraMaxY;
        return pos;
    }
    public void zoomChanged()
    {
        updateCameraLimits();
    }
    public void setCameraToPlayer()
    {
        Camera.main.transform.position=applyCameraLimits(getTargetPos());
    }
    void OnDisable()
    {
        // The drag flag is reset so that re-enabling the camera does not resume a stale drag.
        _touching=false;
    }
}
