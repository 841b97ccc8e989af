/*
 * Turns each typed line into input for the running scene through Host. A verb picks the action,
 * and the result is output text that is either empty or ends with a newline. Run wraps RunCommand
 * so that parse and conversion errors come back as a "cannot read" line instead of ending the
 * session. Click finds an object by name and occurrence and picks the first public method with
 * that name and argument count on any of its components. It converts the argument and refuses
 * buttons that the Buttons table finds not interactable. Show lists the visible texts by their
 * scene path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The typed commands a player uses, one a line: wait S, tap [N], hold S, swipe,
    /// click NAME.METHOD [ARG], show, pause S. Each returns what it prints.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// The buttons the game disables, by the method they call: the path of fields from the
        /// clicked component to its Button or CanvasGroup.
        /// </summary>
        static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
        {
            ["InvestContoller.UpgradeOfflineShop"] = "panelShop.upgradeOfflineBT",
            ["FortunePopupScript.WatchVideo"] = "videoButton",
            ["FortunePopupScript.UseRuby"] = "rubyButton",
            ["TaskContoller.ClaimReward"] = "taskPanel.btClaim",
            ["TaskContoller.SkipTask"] = "taskPanel.btSkip",
            ["SettingController.ChangeToThai"] = "thaiBT",
            ["SettingController.ChangeToEng"] = "engBT",
            ["SettingController.LogIn"] = "loginBT",
            ["FirmeareButtonSwitch.SwitchItem"] = "switchBt",
            ["DecorateInfoScript.Switch"] = "switchBt",
            ["BrowserController.OpenBrowser"] = "btBrowser",
        };

        /// <summary>
        /// Only these four exception types are turned into a message; any other exception
        /// propagates to the caller.
        /// </summary>
        public static string Run(string line)
        {
            try
            {
                return RunCommand(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
            {
                return "cannot read \"" + line.Trim() + "\": " + e.Message + "\n";
            }
        }

        static string RunCommand(string line)
        {
            // At most two parts: the verb and everything after it. For example "click Shop.Buy 3"
            // gives "click" and "Shop.Buy 3".
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return string.Empty;
            // Trim removes the extra spaces left between the verb and its argument.
            string arg = words.Length > 1 ? words[1].Trim() : null;
            switch (words[0])
            {
                case "wait":
                    Host.Run(Seconds(arg));
                    return string.Empty;
                case "tap":
                    // With no argument one tap is made. A count of zero or less makes no taps.
                    // Each tap is followed by one frame.
                    int count = arg == null ? 1 : int.Parse(arg, CultureInfo.InvariantCulture);
                    for (int i = 0; i < count; i++)
                    {
                        TapArea<IPointerClickHandler>().OnPointerClick(new PointerEventData());
                        Host.Frame();
                    }
                    return string.Empty;
                case "hold":
                    // The seconds are parsed before the pointer goes down, so a bad argument never
                    // leaves a press without its release.
                    float held = Seconds(arg);
                    TapArea<IPointerDownHandler>().OnPointerDown(new PointerEventData());
                    Host.Run(held);
                    TapArea<IPointerUpHandler>().OnPointerUp(new PointerEventData());
                    return string.Empty;
                case "swipe":
                    Swipe();
                    return string.Empty;
                case "click":
                    return Click(arg);
                case "show":
                    return Show();
                case "pause":
                    Host.Pause(Seconds(arg));
                    return string.Empty;
                default:
                    return "unknown command: " + line + "\n";
            }
        }

        static float Seconds(string arg)
        {
            // A missing argument throws ArgumentNullException, which Run reports as "cannot read".
            // Invariant culture makes "1.5" mean one and a half seconds in any locale.
            return float.Parse(arg, CultureInfo.InvariantCulture);
        }

        static T TapArea<T>() where T : class
        {
            // The cast gives null if TapScript does not implement the requested handler interface.
            return UnityEngine.Object.FindObjectOfType<TapScript>() as T;
        }

        /// <summary>
        /// A fast upward swipe: a touch begins, and a frame later ends 400 px higher.
        /// </summary>
        static void Swipe()
        {
            // The mouse and touch positions move together, so code reading either one sees the
            // same 400 px rise between Began and Ended.
            Input.mousePosition = Vector3.zero;
            Input.SetTouch(TouchPhase.Began, Vector2.zero);
            Host.Frame();
            Input.mousePosition = Vector3.up * 400;
            Input.SetTouch(TouchPhase.Ended, Vector2.up * 400);
            Host.Frame();
            // Clearing the touches, then running one more frame, means no touch stays active for
            // the next command.
            Input.ClearTouches();
            Host.Frame();
        }

        /// <summary>
        /// Presses a button: calls METHOD of a component on the GameObject NAME ("NAME#2" for the
        /// second object of that name), converting ARG to the method's parameter type. A disabled
        /// button does nothing; an exception from the method is logged, as the engine does.
        /// </summary>
        static string Click(string arg)
        {
            // "Shop#2.Buy 3" gives name "Shop", index 2, method "Buy" and value "3". Splitting on
            // the last dot keeps dots inside the name.
            var parts = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            int dot = parts[0].LastIndexOf('.');
            string name = parts[0].Substring(0, dot);
            string methodName = parts[0].Substring(dot + 1);
            string value = parts.Length > 1 ? parts[1] : null;
            int index = 1;
            int hash = name.IndexOf('#');
            if (hash >= 0)
            {
                index = int.Parse(name.Substring(hash + 1), CultureInfo.InvariantCulture);
                name = name.Substring(0, hash);
            }
            // Matches are taken in Host.Objects order. An index of 0 or less skips nothing, so it
            // picks the first match.
            var target = Host.Objects.Where(o => o.name == name).Skip(index - 1).FirstOrDefault();
            if (target == null)
                return "no object named " + name + "\n";
            // Only methods with exactly this parameter count match. Among overloads of the same
            // count, the first that GetMethods returns is used.
            int argCount = value == null ? 0 : 1;
            foreach (var component in target.GetComponents<Component>())
            {
                var method = component.GetType()
                    .GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == argCount);
                if (method == null)
                    continue;
                // Converting before the disabled check means a bad argument is reported even when
                // the button is disabled.
                object[] args = argCount == 0 ? new object[0] : new[] { Convert(value, method.GetParameters()[0].ParameterType) };
                if (Disabled(component, methodName))
                    return name + "." + methodName + ": the button is disabled\n";
                // Static methods get a null target. One frame then runs so the effects of the call
                // settle before the next command.
                Host.Call(method.IsStatic ? null : component, method, args);
                Host.Frame();
                return string.Empty;
            }
            // No component on the object had a method of that name taking this many arguments.
            return "no method " + methodName + " on " + name + "\n";
        }

        static bool Disabled(Component component, string methodName)
        {
            string path;
            // The key is the component's runtime type name plus the method name. Methods not in
            // the table are never disabled.
            if (!Buttons.TryGetValue(component.GetType().Name + "." + methodName, out path))
                return false;
            object button = component;
            // Follows public instance fields one by one, so "taskPanel.btClaim" reads taskPanel
            // and then its btClaim.
            foreach (var field in path.Split('.'))
                button = button.GetType().GetField(field).GetValue(button);
            // Anything that is not a Button is cast to CanvasGroup, and both use their
            // interactable flag.
            return button is Button ? !((Button)button).interactable : !((CanvasGroup)button).interactable;
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, value);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every active, non-empty Text: its path below the scene root and its text.
        /// </summary>
        static string Show()
        {
            var output = new StringBuilder();
            foreach (var go in Host.Objects)
            {
                var text = go.GetComponent<Text>();
                // Skips objects without a Text, objects inactive in the hierarchy (including those
                // under an inactive parent) and empty texts.
                if (text == null || !go.activeInHierarchy || string.IsNullOrEmpty(text.text))
                    continue;
                // Newlines become spaces, so each text takes exactly one output line.
                output.Append(Path(go.transform)).Append(": ").Append(text.text.Replace("\n", " ")).Append('\n');
            }
            return output.ToString();
        }

        static string Path(Transform transform)
        {
            string path = transform.gameObject.name;
            // The loop stops before the root, so the root's name is left out: an object at
            // UICanvas/Shop/Label prints as "Shop/Label".
            for (var parent = transform.parent; parent != null && parent.parent != null; parent = parent.parent)
                path = parent.gameObject.name + "/" + path;
            return path;
        }
    }
}
