/*
 * Stateless static helpers for Unity: walking transform hierarchies for layers, components and
 * rigidbodies, formatting numbers and page URLs, segment geometry, list helpers, and a raycast
 * ground check for player machines. Only the ground check uses the board and attribute services
 * passed to it.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

static partial class GameObjectUtils
{
    /// <summary>
    /// GetComponentsInChildren without an argument includes node itself but skips inactive
    /// descendants, so those keep their old layer; a null node does nothing.
    /// </summary>
    public static void SetLayerRecursive(Transform node, int layer)
    {
        if (node == null)
        {
            return;
        }

        var children = node.GetComponentsInChildren<Transform>();

        for (int n = 0; n < children.Length; ++n)
        {
            children[n].gameObject.layer = layer;
        }
    }

    public static GameObject FindChild(GameObject bundle, string objectName)
    {
        return FindChild(bundle, objectName, false);
    }
    
    public static T[] GetAllComponents<T>(GameObject gameObject) where T : Component
    {
        var ret = new List<T>();
        GetAllComponents<T>(gameObject, ref ret);
        return ret.ToArray();
    }

    /// <summary>
    /// Checks this transform, then recurses through each ancestor; returns null once it passes the
    /// root without a match.
    /// </summary>
    public static T GetComponentInParents<T>(Transform transform) where T : Component
    {
        if (transform == null)
        {
            return null;
        }
        else
        {
            var component = transform.GetComponent<T>();

            if (component != null)
            {
                return component;
            }
            else
            {
                return GetComponentInParents<T>(transform.parent);
            }
        }
    }

    public static string GetSiteRootUrl()
    {
        string host = Application.absoluteURL;

        Utility.Console.Log("HOST: " + host);
        //use default host if testing through file system
        if (host.Contains("file") || host == string.Empty || !Application.isWebPlayer)
        {
            host = "https://www.game-site.example/";
        }

        string domain = StripFileName(host);

        Utility.Console.LogWarning("DOMAIN: " + domain);
        return domain;
    }

    /// <summary>
    /// Example: 9999.5 prints "9999.5", 25999 floors to "25K", 3750000 to "3M"; negative values
    /// stay in the first branch.
    /// </summary>
    public static string FormatCompactNumber(float value)
    {
        if (value < 10000)
        {
            return string.Format("{0}", value);
        }
        else if (value < 1000000)
        {
            float thous = Mathf.Floor(value/1000);
            return string.Format("{0}K", thous);
        }
        else
        {
            float mills = Mathf.Floor(value / 1000000);
            return string.Format("{0}M", mills);
        }
    }

    /// <summary>
    /// Scheme, authority and path drop any query or fragment, then everything after the last slash
    /// is cut, so a path of /dir/page.html keeps /dir/. The Uri constructor throws on a relative or
    /// malformed string.
    /// </summary>
    public static string StripFileName(string url)
    {
        Uri uri = new Uri(url);
        string domain = uri.Scheme + Uri.SchemeDelimiter + uri.Authority + uri.AbsolutePath;

        int index = domain.LastIndexOf("/") + 1;
        domain = domain.Remove(index, domain.Length - index);

        return domain;
    }

    /// <summary>
    /// Returns the vector from point to the nearest point on the segment, not the point itself; the
    /// early returns clamp t to 0..1, and a zero-length segment gives lineStart - point. Example:
    /// start (0,0,0), end (2,0,0), point (1,1,0) give d = 4, t = 2/4 = 0.5, projection (1,0,0) and
    /// result (0,-1,0).
    /// </summary>
    public static Vector3 ClosestPointOffset(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
    {
        Vector3 a = lineEnd - lineStart;
        float d = Vector3.SqrMagnitude(a);

        if (d == 0f) 
            return lineStart - point;

        float t = Vector3.Dot(point - lineStart, a) / d;

        if (t < 0f) 
            return lineStart - point;

        if (t > 1f) 
            return lineEnd - point;

        Vector3 projection = lineStart + t * a;
        return projection - point;
    }

    /// <summary>
    /// t must not be null.
    /// </summary>
    public static GameObject GetRootObject(Transform t)
    {
        while (t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject;
    }

    /// <summary>
    /// Starts at the parent, so a Rigidbody on the transform itself is ignored, unlike
    /// GetRigidbodyInParents, which checks the transform first.
    /// </summary>
    public static GameObject GetParentRigidbodyObject(Transform transform)
    {
        transform = transform.parent;

        while (transform != null)
        {
            if (transform.GetComponent<Rigidbody>() != null)
            {
                return transform.gameObject;
            }
            transform = transform.parent;
        }
        return null;
    }

    public static Rigidbody GetRigidbodyInParents(Transform transform)
    {
        while (transform != null)
        {
            Rigidbody rigidbody = transform.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                return rigidbody;
            }

            transform = transform.parent;
        }

        return null;
    }

    public static Transform GetCubeTransformInParents(Transform transform)
    {
        CubeInstance newComp = null;
        while (transform != null)
        {            
            newComp = transform.GetComponent<CubeInstance>();

            if (newComp != null)
            {
                return newComp.transform;
            }

            transform = transform.parent;
        }

        return null;
    }

    public static CubeInstance GetCubeInstanceInParents(Transform transform)
    {
        CubeInstance newComp = null;
        while (transform != null)
        {
            newComp = transform.GetComponent<CubeInstance>();

            if (newComp != null)
            {
                return newComp;
            }
            transform = transform.parent;
        }

        return null;
    }

    /// <summary>
    /// Removes in constant time by moving the last element into index, so order is not kept;
    /// removing the last index copies it onto itself and drops it, and an empty list throws.
    /// </summary>
    public static void RemoveAtSwapBack<T>(this List<T> lst, int index)
    {
        int lastIndex = lst.Count - 1;
        lst[index] = lst[lastIndex];
        lst.RemoveAt(lastIndex);
    }

    /// <summary>
    /// Fisher–Yates shuffle: each position from the end swaps with a random index in 0..i, and
    /// integer Random.Range excludes its upper bound, hence i + 1.
    /// </summary>
    public static void Shuffle<T>(this FasterList<T> array)
    {
        for (int i = array.Count - 1; i >= 1; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            var let = array[j];
            array[j] = array[i];
            array[i] = let;
        }
    }


    public static string RoundTripUtf8(string playerName)
    {
        System.Text.Encoding enc = System.Text.Encoding.UTF8;
        byte[] login = enc.GetBytes(playerName);
        string ret = enc.GetString(login);
        return ret;
    }

    public static Texture2D CreateBlankTexture()
    {
        return new Texture2D(216, 116, TextureFormat.RGB24, false);
    }

    /// <summary>
    /// Non-player targets and players without an attribute entry count as grounded. Rays of length
    /// add plus half the machine height start at the world centre of mass, first straight down,
    /// then along the body's own down axis if that misses, so a tilted machine can still find
    /// ground. Example: height 2 and add 0.3 give a 1.3 ray.
    /// </summary>
    public static bool HasGroundBelow(Rigidbody rigidbody, TargetType targetType, float add, BoardService playerHandler, ApplicationEvents attributeTable)
    {
        if (targetType != TargetType.Player)
            return true;

        GameObject player = GetRootObject(rigidbody.transform);
        int playerID = playerHandler.GetPlayerIDFromObject(targetType, player);

        var entry = attributeTable.GetPlayer(playerID);
        if (entry == null)
            return true;

        // cast rays down to verify we are grounded enough to move around
        Vector3 dims = entry.machineInfo.MachineSize;
        float pad = add + dims.y * 0.5f;

        bool hit = Physics.Raycast(rigidbody.worldCenterOfMass, Vector3.down, pad, PhysicsLayers.CAST_PLAYER_MASK);
        if (!hit)
            hit = Physics.Raycast(rigidbody.worldCenterOfMass, -rigidbody.transform.up, pad, PhysicsLayers.CAST_PLAYER_MASK);

        return hit;
    }
}
