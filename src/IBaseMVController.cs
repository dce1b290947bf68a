using syvelin.Eden.SceneGraph;

/// <summary>
/// What the scene view and the map template hold of each MV controller: its row, its node, a
/// frame's presentation and the teardown that unsubscribes it.
/// </summary>
public interface IBaseMVController
{
    syvelinIGui3dBaseController baseGfx { get; }
    string referenceID { get; }
    Base nodeBase { get; }
    void Destroy();
    void UpdatePresentation();
}
