// Stand-in for the NGUI plug-in: EventDelegate (a call kept by target and method name, or by callback) and its list helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>A call to a method: either a C# callback, or a target MonoBehaviour and a method name
/// (found by reflection, any visibility, arguments taken from <see cref="parameters"/>).</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>One argument of the call: a fixed value, or a field/property read from an object.</summary>
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        [NonSerialized] public Type expectedType = typeof(void);
        [NonSerialized] object mValue;
        [NonSerialized] bool mHasValue;

        public Parameter() { }
        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { value = val; }

        public object value
        {
            get
            {
                if (mHasValue) return mValue;
                if (obj == null) return null;
                if (string.IsNullOrEmpty(this.field)) return obj;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (Type t = obj.GetType(); t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(this.field, flags | BindingFlags.DeclaredOnly);
                    if (f != null) return f.GetValue(obj);
                    PropertyInfo p = t.GetProperty(this.field, flags | BindingFlags.DeclaredOnly);
                    if (p != null && p.CanRead) return p.GetValue(obj, null);
                }
                return null;
            }
            set { mValue = value; mHasValue = true; }
        }

        public Type type
        {
            get { object v = value; return v != null ? v.GetType() : expectedType; }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;

    public bool oneShot;

    [NonSerialized] Callback mCachedCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }

    /// <summary>The arguments (sized to the method's parameter count when first asked for).</summary>
    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null || mParameters.Length == 0)
            {
                MethodInfo m = FindMethod();
                int n = m != null ? m.GetParameters().Length : 0;
                mParameters = new Parameter[n];
                for (int i = 0; i < n; i++) mParameters[i] = new Parameter { expectedType = m.GetParameters()[i].ParameterType };
            }
            return mParameters;
        }
    }

    public bool isValid
    {
        get
        {
            if (mCachedCallback != null)
            {
                object t = mCachedCallback.Target;
                return !(t is UnityEngine.Object u) || u != null;
            }
            return mTarget != null && !string.IsNullOrEmpty(mMethodName);
        }
    }

    public bool isEnabled
    {
        get
        {
            if (!isValid) return false;
            MonoBehaviour mb = mCachedCallback != null ? mCachedCallback.Target as MonoBehaviour : mTarget;
            return mb == null || mb.enabled;
        }
    }

    public void Set(Callback call)
    {
        Clear();
        if (call == null) return;
        mCachedCallback = call;
        mTarget = call.Target as MonoBehaviour;
        mMethodName = call.Method.Name;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        Clear();
        mTarget = target;
        mMethodName = methodName;
    }

    public void Clear()
    {
        mTarget = null;
        mMethodName = null;
        mParameters = null;
        mCachedCallback = null;
    }

    MethodInfo FindMethod()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
                                   BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        int wanted = mParameters != null ? mParameters.Length : 0;
        MethodInfo any = null;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != mMethodName || m.IsGenericMethodDefinition) continue;
                if (m.GetParameters().Length == wanted) return m;
                if (any == null) any = m;
            }
        }
        return any;
    }

    /// <summary>Runs the call. Returns false when there is nothing valid to call.</summary>
    public bool Execute()
    {
        if (mCachedCallback != null)
        {
            if (!isValid) return false;
            mCachedCallback();
            return true;
        }
        if (!isValid) return false;
        MethodInfo method = FindMethod();
        if (method == null)
        {
            Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
            return false;
        }
        ParameterInfo[] pis = method.GetParameters();
        object[] args = new object[pis.Length];
        for (int i = 0; i < pis.Length; i++)
        {
            object v = mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null;
            if (v == null && pis[i].ParameterType.IsValueType) v = Activator.CreateInstance(pis[i].ParameterType);
            args[i] = v;
        }
        object result;
        try { result = method.Invoke(method.IsStatic ? null : mTarget, args); }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
        if (result is IEnumerator routine) mTarget.StartCoroutine(routine);
        return true;
    }

    public override bool Equals(object obj)
    {
        // Null gives false here, whereas NGUI's EventDelegate returns true for null when the
        // delegate is not valid.
        if (obj == null) return false;
        if (obj is Callback cb)
        {
            if (mCachedCallback != null) return mCachedCallback.Equals(cb);
            return cb.Target as MonoBehaviour == mTarget && cb.Method.Name == mMethodName;
        }
        if (obj is EventDelegate d)
        {
            if (mCachedCallback != null && d.mCachedCallback != null) return mCachedCallback.Equals(d.mCachedCallback);
            return mTarget == d.mTarget && string.Equals(mMethodName, d.mMethodName);
        }
        return false;
    }

    /// <summary>
    /// Hashes the method name, whereas NGUI's EventDelegate returns the same fixed hash for every
    /// instance.
    /// </summary>
    public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

    public override string ToString()
    {
        if (mTarget == null && mCachedCallback == null) return mMethodName ?? "[delegate]";
        // This gives the full type name, namespace included, whereas NGUI's ToString drops the
        // namespace before the slash.
        string type = mTarget != null ? mTarget.GetType().ToString() : mCachedCallback.Method.DeclaringType.ToString();
        return type + "/" + mMethodName;
    }

    // ---- list helpers ----

    /// <summary>Runs every delegate in the list; one-shot delegates are removed after they run.
    /// The list may be changed by the calls themselves.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del == null) { i++; continue; }
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) { list.RemoveAt(i); continue; }
            i++;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate d in list) if (d != null && d.isValid) return true;
        return false;
    }

    /// <summary>Makes the callback the list's only delegate.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    /// <summary>Adds the callback unless it is already there.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
        // The copy shares ev's parameters array, whereas NGUI gives the copy its own array. Here,
        // replacing an element in one delegate's parameters replaces it in the other too.
        EventDelegate copy = new EventDelegate
        {
            mTarget = ev.mTarget, mMethodName = ev.mMethodName, mCachedCallback = ev.mCachedCallback,
            mParameters = ev.mParameters, oneShot = oneShot
        };
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
        return false;
    }
}
