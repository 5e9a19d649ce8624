// The host part of the start: what Unity does for the game. It builds the scene, runs the game's boot in the
// first frame, then takes host events from standard input, one per line ('#' starts a comment):
//   frames N | axis NAME VALUE | call OBJECT.Method args… | show OBJECT.member… | set OBJECT.member… VALUE
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Host entry point: it builds the scene, runs one frame, then reads text events from standard
/// input until it ends. Each event is handled on its own, so a bad line prints an error and the
/// next line still runs.
/// </summary>
public static class Program
{
    /// <summary>
    /// Covers public and private, instance and static members, so show, set and call also reach
    /// private fields and static members.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    /// <summary>
    /// Every host frame is given this fixed step, so "frames 60" runs 60 steps of 1/60 s, one
    /// second in all.
    /// </summary>
    const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        // An optional first argument replaces the data folder, which is where DataManager reads
        // and writes its XML files.
        if (args.Length > 0)
        {
            Application.persistentDataPath = args[0];
        }
        // Build must come first, so the first frame finds every object the boot looks up.
        Scene.Build();
        Host.RunFrame(FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Text after the first '#' is dropped and the rest is split on spaces with empty parts
            // removed. For example, "frames  3 # wait" gives ["frames", "3"], and a blank or
            // comment-only line gives no words and is skipped.
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0)
                {
                    Run(words);
                }
            }
            catch (Exception e)
            {
                // Invoke wraps an exception thrown inside the called method in a
                // TargetInvocationException, so the inner exception's message is the one printed.
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                // "frames 0" runs no frame; a missing or non-numeric count throws and is printed
                // as an error.
                for (int i = 0; i < int.Parse(words[1]); i++)
                {
                    Host.RunFrame(FrameTime);
                }
                break;
            case "axis":
                // The number is parsed with the invariant culture, so decimals always use a dot,
                // as in "axis NAME -0.5".
                Singleton<UIManager>.Instance.GetCurrentMasterPlayer().axes[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "call":
                Call(words[1], words.Skip(2).ToArray());
                break;
            case "show":
                // Passing a null value makes Access read without writing; the line printed is
                // "path = value".
                Console.WriteLine(words[1] + " = " + Format(Access(words[1], null)));
                break;
            case "set":
                // Only the third word is the value, so it cannot contain spaces; vectors and
                // colours are written with commas, as in "set Wipe.wipeFocusOffset 0,2,0".
                Access(words[1], words[2]);
                break;
            default:
                throw new ArgumentException("unknown event " + words[0]);
        }
    }

    // OBJECT is a scene object (the first of its components that has the member) or a type such as Time.
    static object Walk(string path, out string last)
    {
        // A path needs at least OBJECT.member.
        string[] names = path.Split('.');
        last = names[^1];
        // For a scene name, the candidates are the GameObject first, then the components of it and
        // its children, and the first one with a member named names[1] is chosen. Any other first
        // word must name a type in the Host or SettingsManager assembly.
        object target = Scene.objects.TryGetValue(names[0], out GameObject gameObject)
            ? gameObject.transform.GetComponentsInChildren<Component>().Prepend<object>(gameObject).First(c => c.GetType().GetMember(names[1], Members).Length > 0)
            : typeof(Host).Assembly.GetTypes().Concat(typeof(SettingsManager).Assembly.GetTypes()).First(t => t.Name == names[0]);
        // The middle names are read one after another. For "Camera3D.gameCamera.fieldOfView" the
        // loop reads gameCamera, and fieldOfView is handed back through last.
        for (int i = 1; i < names.Length - 1; i++)
        {
            target = Access(target, names[i], null);
        }
        return target;
    }

    static object Access(string path, string value)
    {
        object target = Walk(path, out string name);
        return Access(target, name, value);
    }

    // Reads the member, or sets it when a value is given.
    static object Access(object target, string name, string value)
    {
        // On a Type target the lookup is on that type and null is the instance, so only static
        // members work there.
        MemberInfo member = (target as Type ?? target.GetType()).GetMember(name, Members).First(m => m is FieldInfo || m is PropertyInfo);
        object instance = target is Type ? null : target;
        if (member is FieldInfo field)
        {
            // After a write the member is read back, so the new value is returned.
            if (value != null)
            {
                field.SetValue(instance, Convert(value, field.FieldType));
            }
            return field.GetValue(instance);
        }
        var property = (PropertyInfo)member;
        if (value != null)
        {
            property.SetValue(instance, Convert(value, property.PropertyType));
        }
        return property.GetValue(instance);
    }

    static void Call(string path, string[] args)
    {
        object target = Walk(path, out string name);
        // The candidates have the name and at least as many parameters as there are arguments,
        // fewest parameters first, so "call X.M 1" tries M(int) before M(int, bool).
        foreach (MethodInfo method in (target as Type ?? target.GetType()).GetMethods(Members).Where(m => m.Name == name && m.GetParameters().Length >= args.Length).OrderBy(m => m.GetParameters().Length))
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] values;
            try
            {
                // Parameters with no argument take their default value, or null; if any argument
                // fails to convert, the next overload is tried.
                values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            }
            catch (Exception)
            {
                continue;
            }
            object result = method.Invoke(target is Type ? null : target, values);
            // A method that returns an IEnumerator is started as a coroutine on the target rather
            // than printed.
            if (result is IEnumerator routine)
            {
                ((MonoBehaviour)target).StartCoroutine(routine);
            }
            else if (method.ReturnType != typeof(void))
            {
                Console.WriteLine(Format(result));
            }
            return;
        }
        // Reached when no overload could be called.
        throw new MissingMethodException(path + " with these arguments");
    }

    static object Convert(string text, Type type)
    {
        // Comma-separated floats in the invariant culture.
        float[] numbers() => text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        if (type == typeof(Vector3) || type == typeof(Vector2))
        {
            float[] xyz = numbers();
            // "1,2" gives (1, 2, 0); for a Vector2 the z part is dropped.
            var vector = new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0f);
            return type == typeof(Vector3) ? vector : (object)(Vector2)vector;
        }
        if (type == typeof(Color))
        {
            float[] rgba = numbers();
            // Exactly r,g,b,a are needed, for example "1,0,0,1".
            return new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
        }
        if (type.IsEnum)
        {
            // An enum is given by its name, for example "Long" for MatchLength.
            return Enum.Parse(type, text);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // A Unity object argument names a scene object; for a component type, the first
            // matching component on it or its children is used.
            GameObject gameObject = Scene.objects[text];
            return type == typeof(GameObject) ? gameObject : gameObject.transform.GetComponentsInChildren<Component>().First(type.IsInstanceOfType);
        }
        // Anything else, such as "3" for an int or "true" for a bool, goes through ChangeType with
        // the invariant culture.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static string Format(object value)
    {
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Object unityObject:
                // Unity's == treats a destroyed object as equal to null, so such objects are
                // flagged here rather than named.
                return unityObject == null ? "null (destroyed)" : unityObject.name;
            // Strings are matched before IEnumerable so that text is not printed one character at
            // a time.
            case string text:
                return text;
            case IEnumerable items:
                // Items are formatted recursively, so the list {0, 1, 2} prints as "[0, 1, 2]".
                return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
            case IConvertible convertible:
                return convertible.ToString(CultureInfo.InvariantCulture);
        }
        // Other values print their public instance fields as name = value, each formatted
        // recursively in braces.
        return "{" + string.Join(", ", value.GetType().GetFields().Where(f => !f.IsStatic).Select(f => f.Name + " = " + Format(f.GetValue(value)))) + "}";
    }
}
