/*
 * Runs timed tweens that move, scale or rotate a transform in local space, or change a camera's
 * field of view. Each static helper builds a subclass, which records its start value when
 * constructed, and registers it with GameAction, whose per-frame loop calls ActionUpdate. Each
 * call adds the frame's delta time and passes elapsed and total seconds to UpdateHandle, where the
 * subclass lerps from start to target. When time runs out, the callback gets the owner's
 * GameObject and the action unregisters itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Action {

    /// <summary>
    /// Unity's overloaded equality makes a destroyed transform compare equal to null, so an action
    /// on a destroyed object is dropped in ActionUpdate without its callback.
    /// </summary>
    public Transform mOwner;
    /// <summary>
    /// Elapsed seconds, summed from Time.deltaTime so it follows the time scale.
    /// </summary>
    public float mTime;
    public float mTutalTime;
    public VoidCall<GameObject> finsh_call;

    public Action(Transform tf, float time, VoidCall<GameObject> call)
    {
        this.mOwner = tf;
        this.mTutalTime = time;
        this.mTime = 0;
        this.finsh_call = call;
    }

    public void ActionUpdate()
    {
        if (mOwner == null)
        {
            GameAction.RemoveAction(this);
            return;
        }
        mTime += Time.deltaTime;
        if (mTime >= mTutalTime)
        {
            // The final step hands a progress of exactly one (1 of 1), so the target value is
            // reached even when the frame overshoots or the total is zero.
            UpdateHandle(1, 1);
            // The callback runs before removal, so if it starts another action of the same type on
            // this owner, AddAction removes this one first and the later RemoveAction finds
            // nothing.
            if (finsh_call != null)
                finsh_call(mOwner.gameObject);
            GameAction.RemoveAction(this);
        }
        else
        {
            // Example: moving from (0,0,0) to (10,0,0) over 2 seconds, at 0.5 seconds elapsed the
            // ratio is 0.25 and the position becomes (2.5,0,0).
            UpdateHandle(mTime, mTutalTime);
        }
    }
    /// <summary>
    /// Receives elapsed and total seconds (1 and 1 on the final step); subclasses lerp by
    /// _cur / _tutal.
    /// </summary>
    public virtual void UpdateHandle(float _cur,float _tutal)
    {

    }
    public static void MoveTo(GameObject obj,Vector3 pos,float time, VoidCall<GameObject> call = null)
    {
        GameAction.AddAction(new MoveAction(obj.transform, pos, time, call));
    }
    public static void ScaleTo(GameObject obj, Vector3 scale, float time, VoidCall<GameObject> call = null)
    {
        GameAction.AddAction(new ScaleAction(obj.transform, scale, time, call));
    }

    public static void RotateTo(GameObject obj, Vector3 target, float time, VoidCall<GameObject> call = null)
    {
        GameAction.AddAction(new RotateAction(obj.transform, target, time, call));
    }

    public static void CameraFOVTo(GameObject obj, float target, float time, VoidCall<GameObject> call = null)
    {
        GameAction.AddAction(new FieldOfViewAction(obj.transform, target, time, call));
    }
}

public class FieldOfViewAction : Action
{
    public float mInitFOV;
    public float mTargetFOV;
    public Camera mMainCamera;
    public FieldOfViewAction(Transform tf, float target, float time, VoidCall<GameObject> call)
	    : base(tf, time, call)
    {
        // The transform must carry a Camera, and the starting field of view is read here rather
        // than on the first frame.
        mMainCamera = tf.GetComponent<Camera>();
        mTargetFOV = target;
        mInitFOV = mMainCamera.fieldOfView;
    }

    public override void UpdateHandle(float _cur, float _tutal)
    {
        mMainCamera.fieldOfView = Mathf.Lerp(mInitFOV, mTargetFOV, _cur / _tutal);
    }
}


public class MoveAction : Action
{
    public Vector3 mInitPos;
    public Vector3 mTargetPos;
    public MoveAction(Transform tf, Vector3 target,float time,VoidCall<GameObject> call)
	    : base(tf, time, call)
    {
        this.mTargetPos = target;
        // Because the start is taken now, a move that replaces a running one continues from
        // wherever the object is at that moment.
        mInitPos = tf.localPosition;
    }

    public override void UpdateHandle(float _cur, float _tutal)
    {
        mOwner.localPosition = Vector3.Lerp(mInitPos,mTargetPos, _cur / _tutal);
    }
}

public class ScaleAction : Action
{
    public Vector3 mInitScale;
    public Vector3 mTargetScale;
    public ScaleAction(Transform tf, Vector3 target, float time, VoidCall<GameObject> call)
	    : base(tf, time, call)
    {
        this.mTargetScale = target;
        mInitScale = tf.localScale;
    }

    public override void UpdateHandle(float _cur, float _tutal)
    {
        mOwner.localScale = Vector3.Lerp(mInitScale, mTargetScale, _cur / _tutal);
    }
}

public class RotateAction : Action
{
    public Quaternion mInitRotate;
    public Quaternion mTargetRotate;
    public RotateAction(Transform tf, Vector3 target, float time, VoidCall<GameObject> call)
	    : base(tf, time, call)
    {
        // Target Euler angles in degrees are turned into a quaternion once.
        mTargetRotate = Quaternion.Euler(target);
        mInitRotate = tf.localRotation;
    }

    public override void UpdateHandle(float _cur, float _tutal)
    {
        mOwner.localRotation = Quaternion.Lerp(mInitRotate, mTargetRotate, _cur / _tutal);
    }
}
