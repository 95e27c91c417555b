/*
 * Sends form POST requests to the server from a coroutine and hands the parsed JSON reply to a
 * callback. Because coroutines need a MonoBehaviour, the static Call methods lazily create one
 * host object carrying this component and start a coroutine on it for each call. One overload
 * posts a request object as JSON; the other posts string pairs and parses a string dictionary
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class HttpComment : MonoBehaviour
{
    public static MonoBehaviour mMono;

    public static void Call<TRequest, TResponse>(string url, TRequest t, VoidCall<TRequest, TResponse> call, VoidCall<string> call_error)
    {
        // Unity's null check is also true after the host object has been destroyed, so a new host
        // is made in that case.
        if (mMono == null)
        {
            GameObject obj = new GameObject("http");
            mMono = obj.AddComponent<HttpComment>();
        }

        mMono.StartCoroutine(__call(url, t, call, call_error));
    }

    /// <summary>
    /// 请求地址 请求数据 请求完成 请求失败
    /// </summary>
    private static IEnumerator __call<TRequest, TResponse>(string url, TRequest t, VoidCall<TRequest, TResponse> call, VoidCall<string> call_error)
    {
        WWWForm form = new WWWForm();
        // The whole request object travels as JSON text in a single form field named data.
        form.AddField("data", JsonMapper.ToJson(t));

        //www post请求
        WWW www = new WWW(HttpDef.URL + url, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error) == false)
        {
            Debug.Log(www.error);

            if (call_error != null)
            {
                call_error(www.error);
            }
        }
        else
        {
            if (call != null)
            {
                // The callback gets back the request object it was sent with, alongside the reply
                // parsed into TResponse.
                call(t, JsonMapper.ToObject<TResponse>(www.text));
            }
        }
    }

    public static void Call(string url,Dictionary<string,string> dic, VoidCall<Dictionary<string,string>> call, VoidCall<string> call_error)
    {
        if (mMono == null)
        {
            GameObject obj = new GameObject("http");
            mMono = obj.AddComponent<HttpComment>();
        }

        mMono.StartCoroutine(__call(url,dic, call, call_error));
    }

    private static IEnumerator __call(string url,Dictionary<string,string> dic, VoidCall<Dictionary<string, string>> call, VoidCall<string> call_error)
    {
        WWWForm form = new WWWForm();

        foreach (var item in dic)
        {
            // Each dictionary entry becomes its own UTF-8 form field, unlike the JSON overload.
            form.AddField(item.Key, item.Value, Encoding.UTF8);
        }
       

        //www post请求
        WWW www = new WWW(HttpDef.URL + url, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error) == false)
        {
            Debug.Log(www.error);

            if (call_error != null)
            {
                call_error(www.error);
            }
        }
        else
        {
            if (call != null)
            {
                call(JsonMapper.ToObject<Dictionary<string,string>>(www.text));
            }
        }
    }

}
