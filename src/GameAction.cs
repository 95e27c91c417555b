/*
 * Keeps the global list of running Actions and steps each one per frame; adding an action first
 * drops any running action of the same type on the same transform.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// 自己定义的一个动作系统
/// </summary>
public class GameAction
{
    public static List<Action> ActionList = new List<Action>();
    public static void ActionUpdate()
    {
        //更新动作
        for(int i = ActionList.Count-1;i >= 0; i--)
        {
            // Walking backwards lets an action remove itself during its own update without the
            // loop skipping another entry.
            ActionList[i].ActionUpdate();
        }

    }
    public static void AddAction(Action action)
    {
        for (int i = ActionList.Count - 1; i >= 0; i--)
        {
            if(ActionList[i].mOwner == action.mOwner)
            {
                if(ActionList[i].GetType() == action.GetType())
                {
                    RemoveAction(ActionList[i]);
                }
            }
        }
        ActionList.Add(action);
    }

    public static void RemoveAction(Action action)
    {
        ActionList.Remove(action);
    }
}
