/*
 * Turns touch and mouse input into rotating, panning and zooming of the model, and is driven once
 * per frame by MouseUpdate. Two fingers pan or zoom, depending on whether they move the same way.
 * One finger or the left mouse button drags, and mIsRotate decides whether a drag rotates or pans.
 * The scroll wheel zooms. Drag and pinch state lives in static fields that carry over from frame
 * to frame.
 */
using System.Collections.Generic;
using UnityEngine;


public class MouseManager
{
    static Vector3 __last_pos;
    static bool __is_drag = false;
    public static bool mIsRotate = true;
    /// <summary>
    /// Finger distance on the previous frame; zero or below means no pinch is in progress, so the
    /// next two-finger frame only records a baseline.
    /// </summary>
    static float __pinch_distance = -1;
    static Vector2 __pinch_center;

    /// <summary>
    /// 是否旋转
    /// </summary>
    public static bool Enabled { get; set; }

    /// <summary>
    /// Recent positions of each finger, at most five, used to judge which way the fingers are
    /// moving.
    /// </summary>
    public static List<Vector2> __touch_list_1 = new List<Vector2>();
    public static List<Vector2> __touch_list_2 = new List<Vector2>();

    /// <summary>
    /// 旋转摄像机，或者人物 //x,y scale
    /// </summary>
    public static event VoidCall event_change;

    /// <summary>
    /// 初始化
    /// </summary>
    public static void InitData()
    {
        Enabled = true;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public static void MouseUpdate()
    {

        //如果禁止刷新 不进行刷新
        if (Enabled == false) return;

        //没角色不进行处理
        if (MainManager.mObjRole == null) return;

        //多点触控
        if (Input.touchCount >= 2)
        {
            // Ends any one-finger drag; a new drag begins only on a fresh press.
            __is_drag = false;          //禁止拖动

            if (__pinch_distance<=0)
            {
                __pinch_distance = Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                __touch_list_1.Clear();
                __touch_list_2.Clear();

                __touch_list_1.Add(Input.GetTouch(0).position);
                __touch_list_2.Add(Input.GetTouch(1).position);
                __pinch_center = (__touch_list_1[0] + __touch_list_2[0]) / 2;
            }
            else
            {
                //旋转代码
                Vector2 pos1 = Input.GetTouch(0).position;
                Vector2 pos2 = Input.GetTouch(1).position;

                __touch_list_1.Add(pos1);
                __touch_list_2.Add(pos2);

                // Keeps five samples per finger. The angle test then compares each finger's
                // movement since its oldest sample: directions within 30 degrees count as a pan,
                // anything wider counts as a pinch zoom.
                if (__touch_list_1.Count > 5)
                {
                    __touch_list_1.RemoveAt(0);
                    __touch_list_2.RemoveAt(0);
                }

                //移动角度
                if (Vector2.Angle(pos1 - __touch_list_1[0], pos2 - __touch_list_2[0]) < 30)
                {
                    //移动
                    Move((pos1 + pos2) / 2 - __pinch_center);

                    //触发
                    if (event_change != null) event_change();
                }
                else
                {
                    //缩放 
                    SetCameraFOV(Input.mousePosition, Camera.main.fieldOfView /
                   Vector3.Distance(pos1, pos2) * __pinch_distance);
                }


                // Making this frame the new baseline keeps pans and zooms incremental. The zoom
                // uses FOV times the previous distance over the current one, so at 9.6 with
                // fingers spreading from 100 to 200 pixels the FOV becomes 4.8.
                __pinch_center = (pos1 + pos2) / 2;
                __pinch_distance = Vector3.Distance(pos1, pos2);
            }

            // Returning here keeps two-finger frames out of the one-finger and mouse handling
            // below.
            return;
        }
        else
        {
            if (__pinch_distance > 0)
            {
                // Clearing this makes the next two-finger contact start from a fresh baseline.
                __pinch_distance = -1;
            }
        }

        //单点
        if (Input.touchCount > 0)
        {
            switch (Input.GetTouch(0).phase)
            {
                //开始拖动
                case TouchPhase.Began:
                    //当前UI
                    if (UITools.IsTouchUI() == false)
                    {
                        __last_pos = Input.mousePosition;
                        __is_drag = true;
                    }
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    __is_drag = false;
                    break;
                case TouchPhase.Moved:
                    if (__is_drag)
                    {
                        RotateOrMove(Input.mousePosition - __last_pos);
                        __last_pos = Input.mousePosition;
                    }
                    break;
            }
        }
        //PC 电脑UI 界面 计算点击
        else
        {
            //先看有没有按下左键 
            if (Input.GetMouseButtonDown(0))
            {
                // Presses that land on UI do not start a drag.
                if (UITools.IsTouchUI() == false)
                {
                    __last_pos = Input.mousePosition;
                    __is_drag = true;
                }
            }
            //松开左键 不旋转了
            else if (Input.GetMouseButtonUp(0))
            {
                __is_drag = false;
            }
            // A drag in any direction turns or pans.
            else if (__is_drag && __last_pos != Input.mousePosition)
            {
                RotateOrMove(Input.mousePosition - __last_pos);
                __last_pos = Input.mousePosition;
            }
            //判断滚轮缩放
            else if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                // These branches form one else-if chain, so the wheel is read only on frames with
                // no button change and no drag movement. A negative wheel value widens the view by
                // 0.5 degrees.
                SetCameraFOV(Input.mousePosition, Camera.main.fieldOfView + 0.5f);
            }
            else if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                SetCameraFOV(Input.mousePosition, Camera.main.fieldOfView - 0.5f);
            }
        }
    }

    /// <summary>
    /// 设置缩放
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="fov"></param>
    public static void SetCameraFOV(Vector3 pos, float fov)
    {
        pos.z = GameConfig.CameraDistance;

        // Records the world point under the cursor at the model's depth. After the clamped FOV
        // change (1 to 9.6), Move shifts the model by the pixels that point drifted, so it stays
        // under the cursor.
        Vector3 oldPos = Camera.main.ScreenToWorldPoint(pos);

        Camera.main.fieldOfView = Mathf.Clamp(fov, GameConfig.CameraMinFieldView, GameConfig.CameraFieldView);

        Move(pos - Camera.main.WorldToScreenPoint(oldPos));
    }

    /// <summary>
    /// 旋转或者移动
    /// </summary>
    /// <param name="delta"></param>
    /// <param name="two_func">默认取反</param>
    private static void RotateOrMove(Vector3 delta, bool two_func = false)
    {
        // two_func flips the choice; with its default of false, mIsRotate alone picks rotation
        // over panning.
        if (mIsRotate ^ two_func)
        {
            Rotate(delta);
        }
        else
        {
            Move(delta);
        }

        //触发
        if (event_change != null) event_change();
    }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="delta"></param>
    public static void Rotate(Vector3 delta)
    {
        // The larger axis wins, so each call turns about one axis only. A horizontal move of half
        // the screen height turns by 90 degrees.
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            MainManager.mModeRole.transform.Rotate(Vector3.up, -delta.x / Screen.height * 180);
        }
        else
        {
            MainManager.mObjRole.transform.Rotate(Vector3.back, -delta.y / Screen.height * 180);
        }

        MainManager.CheckNodeShow();
        MainManager.RefershNodePos();
    }

    /// <summary>
    /// 平移
    /// </summary>
    /// <param name="delta"></param>
    public static void Move(Vector3 delta)
    {
        delta.z = GameConfig.CameraDistance;
        Vector3 pos = MainManager.mObjRole.transform.position;
        // Converting the pixel delta and the screen origin at the same depth, then subtracting,
        // gives the world offset that equals that many pixels at the model's distance.
        pos = pos + Camera.main.ScreenToWorldPoint(delta) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, GameConfig.CameraDistance));

        pos.x = 0;// 锁定X 保证可以旋转

        MainManager.mObjRole.transform.position = pos;
        MainManager.RefershNodePos();
    }

    /// <summary>
    /// 恢复数据
    /// </summary>
    public static void Reset()
    {
        MainManager.mObjRole.transform.rotation = Quaternion.identity;
        MainManager.mObjRole.transform.localPosition = Vector3.zero;
        Camera.main.fieldOfView = GameConfig.CameraFieldView;

        if (MainManager.mModeRole != null)
        {
            MainManager.mModeRole.transform.localEulerAngles = Vector3.zero;
            MainManager.mModeRole.transform.localPosition = Vector3.zero;
        }

        MainManager.CheckNodeShow();
        MainManager.RefershNodePos();
    }
}
