/*
 * Loads a role prefab asynchronously from Resources while the loading screen, which also runs the
 * coroutine, shows progress. The instance is placed at its parent's origin and passed to the
 * callback, and then the loading screen closes.
 */
using UnityEngine;

/// <summary>
/// JG人体管理器
/// </summary>
public class ModelManager
{
	//userful for loading
	public const string RoleModelPath="Model/Role/";
	//userful for loading
    public static void AsyncCreateModel(DB_ModeInfo db, Transform parent, VoidCall<GameObject> call)
    {
        UI_Loading ui_loading=UI.EnterUI<UI_Loading>();
        ui_loading.StartCoroutine(_AsyncCreateModel(ui_loading, db, parent, call));
    }
    //userful for loading
    public static System.Collections.IEnumerator _AsyncCreateModel(UI_Loading ui, DB_ModeInfo db, Transform parent, VoidCall<GameObject> call)
    {
		ResourceRequest rq=Resources.LoadAsync<GameObject> (RoleModelPath + db.ModelName);
		float _time=0.0f;
		// The loop runs for at least 0.8 s, since the timer grows by 1.25 per second and must
		// reach 1. The bar shows the smaller of the load progress and the timer.
		while (!rq.isDone || _time<1.0f) {
			_time+=Time.deltaTime*1.25f;
			ui.SetStep(Mathf.Min(rq.progress,_time));
			yield return 1;
		}
        GameObject role = GameObject.Instantiate(rq.asset) as GameObject;
        role.transform.parent = parent;
        role.transform.localPosition = Vector3.zero;
		role.transform.localScale=Vector3.one;
		role.transform.localEulerAngles = Vector3.zero;
		call (role);
        ui.Close();
    }
}
