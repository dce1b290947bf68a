// Working replacement of the syvelin.Eden scene-graph library: the model of the home that the Eve
// server delivers (nodes, values, icons, gui behaviour). The library cannot be had here; this keeps
// the members that the project calls and announces every change the way its views expect.
using System;
using System.Collections.Generic;

namespace syvelin
{
    public static class Console
    {
        public static void WriteLine(string line)
        {
            global::System.Console.WriteLine(line);
        }
    }
}

namespace syvelin.Eden.SceneGraph
{
    // Model: changed here, to be sent. Controller: reported by the Eve server. View: the view must
    // refresh. UI: the server asks the UI to show something.
    public enum EChanger { Model, Controller, View, UI }

    public enum EType
    {
        Folder, Combo, InfoColor, InfoText, Info, Lock, Pulse, Scenario, Seeker, Shutter, Slider, Switch,
        RemoteScenario, Browser, Web, Thermostat, Tuner, RGBLight, Dimmer, IPCamera, Irrigation, MapTemplate, Favorite
    }

    public enum EComponentGuiViewMode { Compact, Modal }

    public enum EIrrigationTimingType { Minutes, Seconds }

    public enum EShutterValue { Stop, Close, Open }

    public struct ColorByte
    {
        public byte r, g, b, a;
        public ColorByte(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Size { public float w, h; }

    public class Point { public float x, y; }

    public class TextureTransform
    {
        public float[] size = { 1, 1 };
        public float[] offset = { 0, 0 };
    }

    public class Icon
    {
        public string srcId;
        public bool enableColors;
        public ColorByte color;
        public TextureTransform textureTransform = new TextureTransform();
        public Size size = new Size();
    }

    // One entry of an Info node's text format, as the server sends it: key "prefix", "suffix" or
    // "decimals" with its value.
    public class TextFormatEntry
    {
        public string key, value;
    }

    public class Base
    {
        public string reference;
        public string name;
        public EType eType = EType.Folder;
        public Base parent;
        public List<Base> children = new List<Base>();
        public List<Icon> icons = new List<Icon>();
        public Point position = new Point();
        public bool isHide, isDisable, disableCircle, boldText, isWaitingResponse;

        public event Action<Base, EChanger> onValueChangeCallback;
        public event Action<Base> onGuiBehaviourChangeCallback;

        // The Scene this node belongs to: the first Scene up its parents.
        public Scene scene
        {
            get
            {
                Base node = this;
                while (node != null && !(node is Scene))
                {
                    node = node.parent;
                }
                return node as Scene;
            }
        }

        public void AddChild(Base child)
        {
            child.parent = this;
            children.Add(child);
        }

        public void RemoveChild(Base child)
        {
            if (children.Remove(child))
            {
                child.parent = null;
            }
        }

        public void ComputeGuiBehaviour()
        {
            if (onGuiBehaviourChangeCallback != null)
            {
                onGuiBehaviourChangeCallback(this);
            }
        }

        // Announces a change with its changer, then with View, so the views that follow View alone
        // refresh too.
        public void NotifyValueChange(EChanger changer)
        {
            if (onValueChangeCallback == null)
            {
                return;
            }
            onValueChangeCallback(this, changer);
            if (changer != EChanger.View && onValueChangeCallback != null)
            {
                onValueChangeCallback(this, EChanger.View);
            }
        }
    }

    public class ValueNode<T> : Base
    {
        public T value;

        public void SetValue(T value)
        {
            SetValue(value, EChanger.Model);
        }

        public void SetValue(T value, EChanger changer)
        {
            this.value = value;
            NotifyValueChange(changer);
        }
    }

    public class Scene : Base
    {
        public Size canvas = new Size();
        public bool isGuiMapStyle;
    }

    public class Favorite : Base
    {
        public List<Base> favoriteList = new List<Base>();
        public Favorite() { eType = EType.Favorite; }
    }

    public class InfoColor : ValueNode<int>
    {
        public ColorByte color0, color1;
        public InfoColor() { eType = EType.InfoColor; }
    }

    public class Info : ValueNode<string>
    {
        public float scaleFactor = 1;
        public List<TextFormatEntry> TextFormat = new List<TextFormatEntry>();
        public ColorByte color = new ColorByte(255, 255, 255, 255);
        public Info() { eType = EType.Info; }

        public ColorByte GetColor()
        {
            return color;
        }
    }

    public class InfoText : ValueNode<int>
    {
        public float scaleFactor = 1;
        public ColorByte color0, color1;
        public string text0, text1;
        public InfoText() { eType = EType.InfoText; }
    }

    public class IPCamera : Base
    {
        public EComponentGuiViewMode viewMode;
        public string url, image_url, format;
        public bool useTCP;
        public int buffer;
        public IPCamera() { eType = EType.IPCamera; }
    }

    public class Irrigation : ValueNode<string>
    {
        public List<Switch> zonesList = new List<Switch>();
        public EIrrigationTimingType timingType;
        public Irrigation() { eType = EType.Irrigation; }
    }

    public class Switch : ValueNode<byte>
    {
        public Switch() { eType = EType.Switch; }
    }

    public class Lock : ValueNode<byte>
    {
        public Lock() { eType = EType.Lock; }
    }

    public class Pulse : ValueNode<int>
    {
        public Pulse() { eType = EType.Pulse; }
    }

    public class Scenario : ValueNode<int>
    {
        public Scenario() { eType = EType.Scenario; }
    }

    public class RemoteScenario : ValueNode<int>
    {
        public RemoteScenario() { eType = EType.RemoteScenario; }
    }

    public class Shutter : ValueNode<EShutterValue>
    {
        public Shutter() { eType = EType.Shutter; }
    }

    public class Seeker : ValueNode<float>
    {
        public Seeker() { eType = EType.Seeker; }
    }

    public class Slider : ValueNode<float>
    {
        public Slider() { eType = EType.Slider; }
    }

    public class Thermostat : ValueNode<float>
    {
        public float min, max, step;
        public Thermostat() { eType = EType.Thermostat; }
    }

    public class Tuner : ValueNode<float>
    {
        public float min, max, step;
        public int digits;
        public string suffix;
        public Tuner() { eType = EType.Tuner; }
    }

    public class RGBLight : ValueNode<ColorByte>
    {
        public RGBLight() { eType = EType.RGBLight; }
    }

    public class Combo : ValueNode<int>
    {
        public List<string> entries = new List<string>();
        public Combo() { eType = EType.Combo; }
    }

    public class Browser : Base
    {
        public string url;
        public Browser() { eType = EType.Browser; }
    }

    public class Web : Base
    {
        public string url;
        public Web() { eType = EType.Web; }
    }

    public class Dimmer : Base
    {
        public Switch power;
        public Slider intensity;
        public Dimmer() { eType = EType.Dimmer; }
    }

    public class MapTemplate : Base
    {
        public Size ContainerSize = new Size();
        public Point ContainerPosition = new Point();
        public Pulse ShowComponent;
        public List<Base> Components = new List<Base>();
        public event Action onOpenSelected;
        public MapTemplate() { eType = EType.MapTemplate; }

        // A component belongs to the map template, and through it to the scene.
        public void AddComponent(Base component)
        {
            component.parent = this;
            Components.Add(component);
        }

        public void OpenSelected()
        {
            if (onOpenSelected != null)
            {
                onOpenSelected();
            }
        }
    }
}
