using System;

/// <summary>
/// Names the scene-graph node type that an MV controller binds.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class msMVControllerAttribute : Attribute
{
    Type _nodeType;
    public Type nodeType { get { return _nodeType; } }

    public msMVControllerAttribute(Type nodeType)
    {
        _nodeType = nodeType;
    }
}
