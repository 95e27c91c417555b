/*
 * Counts ongoing collisions between each named object and other scene objects, ignoring
 * model_main, anything prefixed Muscular_ and other instances of itself. Each instance names
 * itself in Start from a shared counter, and any counted contact raises a shared static flag.
 */
using UnityEngine;

public class TestColl : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances: the first Start yields ss_zhen_1, the next ss_zhen_2.
    /// </summary>
    public static int id = 1;
    /// <summary>
    /// Static, so a contact on any instance sets it for every reader.
    /// </summary>
    public static bool IsStop;

    public int count;
    // Use this for initialization
    void Start()
    {
        name = "ss_zhen_" + id++;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnCollisionEnter(Collision collision)
    {
        string obj_name = collision.gameObject.name;
        if (obj_name == "model_main")
        {
            return;
        }
        if (obj_name.StartsWith("Muscular_"))
        {
            return;
        }
        // Other instances carry this prefix from Start, so contacts between them are not counted.
        if (obj_name.StartsWith("ss_zhen_"))
        {
            return;
        }

        Debug.Log(string.Format("{0}_{1}", name, collision.gameObject.name));
        IsStop = true;
        count++;
    }

    public void OnCollisionExit(Collision collision)
    {
        string obj_name = collision.gameObject.name;
        if (obj_name == "model_main")
        {
            return;
        }
        if (obj_name.StartsWith("Muscular_"))
        {
            return;
        }
        if (obj_name.StartsWith("ss_zhen_"))
        {
            return;
        }
        // The exit filters match the enter filters so pairs balance: entering two objects and
        // leaving one leaves count at 1.
        count--;
        Debug.Log(string.Format("{0}_{1}_离开:{2}", name, collision.gameObject.name, count));
    }

}
