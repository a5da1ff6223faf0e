/*
 * Pans and zooms the camera from multi-input gestures through a three-state machine run in Update.
 * While two or more inputs are held it is in DRAG and moves the camera each frame by the pointer's
 * viewport motion, tracking a per-second velocity. When the inputs drop to one or none it enters
 * BREAK and keeps sliding while that velocity decays, then returns to NOTHING. On handheld devices
 * the two-touch hold also drives pinch zoom against a baseline taken on its first frame. Init must
 * run to find the CameraObj, and Awake registers OnInput with the director's InputCtrl.
 */
using UnityEngine;
using Script;
using System;
using Script.Input;

public class CameraMod : MonoBehaviour {

    public CameraStatus status;

    public CameraObj cameraObj;
    /// <summary>
    /// Scales a viewport-space drag delta, which ranges 0 to 1, into world units: a 0.01 move
    /// becomes 20 units.
    /// </summary>
    public float convertInteger = 2000f;
    /// <summary>
    /// Speed magnitude removed per second while braking.
    /// </summary>
    public float breakSpeed = 100f; // sec

    private Vector3 velocity = Vector3.zero; // sec
    private Vector3 lastPos;
    private Vector3 lastMousePos01 = Vector3.zero; // 0~1 之間，被轉換後的 moudsePos
    /// <summary>
    /// -1 marks that no pinch baseline has been taken yet.
    /// </summary>
    private float distanceTouch01 = -1;
    private float zoomToTimeBeforeZoom=0;

    void Awake() {
        
        InputListener listener = new InputListener(1, OnInput);
        BattleDirector.GetInstance().GetInputCtrl().AddListener(listener);
    }

    void Update() {

        bool toNothing = false;
        // A single input or none counts as no gesture, so a one-finger press never pans or zooms
        // here.
        if (!InputUtil.isInputDown() || InputUtil.getInputCount() <= 1)
        {
            toNothing = true;
        }

        switch (this.status) {
            case CameraStatus.NOTHING:

                if (!toNothing)
                {
                    this.status = CameraStatus.DRAG;
                    this.velocity = Vector3.zero;
                }

                break;
            case CameraStatus.DRAG:

                if (toNothing)
                {
                    this.status = CameraStatus.BREAK;
                    // Zeroed so the next drag starts by recording a fresh pointer position; the
                    // pinch baseline is cleared too, and the return skips zooming on the release
                    // frame.
                    this.lastMousePos01 = Vector3.zero;

                    this.distanceTouch01 = -1f;
                    return;
                }
                
                this.draging();

                break;
            case CameraStatus.BREAK:
                this.breaking();
                break;
        }

        // The zoom below runs only while two or more inputs are held.
        if (toNothing) return;

        switch (SystemInfo.deviceType)
        {
            case DeviceType.Handheld:
                // 智能手机

                // 双指缩放

                if (distanceTouch01 == -1f)
                {
                    distanceTouch01 = Mathf.Abs(Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position));
                    zoomToTimeBeforeZoom = cameraObj.zoomToTime;
                }
                else
                {
                    // Zoom follows the change in finger distance as a fraction of screen height: a
                    // 300 px baseline growing to 450 px on a 1500 px screen adds 0.1 to the
                    // zoomToTime captured at the start.
                    float distanceOffset = Mathf.Abs(Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)) - distanceTouch01;

                    distanceOffset /= Screen.height;

                    cameraObj.Zoom(zoomToTimeBeforeZoom + distanceOffset);

                }

                break;
            case DeviceType.Desktop:
                // 个人电脑
                break;
            case DeviceType.Unknown:
                // 不知道

                break;
        }



    }

    public void Init() {

        // Requires a GameObject named "Camera" that carries a CameraObj.
        cameraObj = GameObject.Find("Camera").GetComponent<CameraObj>();

    }
    public bool OnInput(DictSO data) {
        string type = "error";

        try {
            // If reading or casting "type" throws, the input is declined with false.
            type = (string)data["type"];
        }
        catch (Exception) {
            return false;
        }

        switch (type) {
            case "down":
                return onInputDown(data);
            case "up":
                return onInputUp(data);
            default:
                return false;

        }


    }

    private bool onInputDown(DictSO data) {
        // Returns true only when the press reports two or more inputs.
        if (int.Parse(data["inputCount"].ToString()) <= 1) {
            return false;
        }

        return true;
    }

    private bool onInputUp(DictSO data) {

        return true;
    }

    void autoMoveCamera() {


    }

    // 拖曳
    private void draging() {

        
        Vector3 mousePos01 = Camera.main.ScreenToViewportPoint(InputUtil.getInputPos());
        Vector3 mouseDistance01 = (mousePos01 - lastMousePos01);

        mouseDistance01.x *= 1.7f;

        // A zero last position means the drag has just begun, so this frame only records the
        // pointer and moves nothing.
        if (lastMousePos01 == Vector3.zero) {

            lastMousePos01 = mousePos01;
            return;
        }
        lastMousePos01 = mousePos01;


        Vector3 pos = new Vector3(mouseDistance01.x, 0, mouseDistance01.y);
        // Subtracting makes the camera move opposite to the pointer.
        lastPos = cameraObj.gameObject.transform.position - pos * convertInteger;


        // 移動到
        cameraObj.MoveTo(lastPos);

        // 看看最後的移動量..
        Vector3 distanceAtLastTime = cameraObj.gameObject.transform.position - lastPos;
        Vector3 MPS = distanceAtLastTime / Time.deltaTime;

        // Velocity jumps straight up to a faster reading but only eases down toward a slower one,
        // at a rate of 2 times deltaTime.
        if (MPS.magnitude > velocity.magnitude) {

            this.velocity = MPS;

        } else {
            // 求每秒最大移動位置
            this.velocity = Vector3.Lerp(this.velocity, MPS, 2 * Time.deltaTime);
        }
        
        
    }

    // 減速
    private void breaking() {

        

        float speedLength = velocity.magnitude - breakSpeed * Time.deltaTime;

        if (speedLength <= 0) {
            this.velocity = Vector3.zero;
            this.status = CameraStatus.NOTHING;
            return;
        }
        
        // The reduced speed is scaled by deltaTime and stored as this frame's displacement. With
        // speed 300, breakSpeed 100 and deltaTime 0.02, the speed drops to 298, the camera steps
        // 5.96 units, and the next frame starts from 5.96.
        this.velocity = velocity.normalized * speedLength*Time.deltaTime;

        // 移動到
        cameraObj.MoveTo(cameraObj.gameObject.transform.position - velocity);
    }


    void autoZoomCamera() {

        if (this.status == CameraStatus.ZOOM) {
            
        }

    }

}
