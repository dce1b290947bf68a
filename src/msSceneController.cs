using System;
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using syvelin.Unity;
using UnityEngine;

/// <summary>
/// The app's scene view: it shows the children of one node of the loaded scene, each as a row bound
/// by its MV controller, and destroys them all whenever the view is rebuilt.
/// </summary>
public class msSceneController : MonoBehaviour
{
    IEveClientController _eve;
    ResourcesManager _resources;
    Base _currentNode;
    List<IBaseMVController> _mvcList = new List<IBaseMVController>();
    // Every row shown, with or without an MV controller; they go with the view.
    List<syvelinIGui3dBaseController> _rows = new List<syvelinIGui3dBaseController>();

    public event Action onReloadScene;
    public Favorite currentFavoriteNode { get; set; }
    public IEveClientController Eve { get { return _eve; } }
    public IEnumerable<IBaseMVController> MVControllers { get { return _mvcList; } }
    public IEnumerable<syvelinIGui3dBaseController> Rows { get { return _rows; } }

    void Awake()
    {
        useGUILayout = false;
        // The app's connection to the Eve server: every local change goes out through it.
        _eve = new EveClientController();
        _resources = new ResourcesManager();
    }

    void Update()
    {
        foreach (IBaseMVController mvc in _mvcList)
        {
            mvc.UpdatePresentation();
        }
    }

    /// <summary>
    /// Tells the views of the scene before that it is going, then shows the new scene's children.
    /// The scene's favourite is the one that Favorites mode fills.
    /// </summary>
    public void LoadScene(Scene scene)
    {
        if (onReloadScene != null)
        {
            onReloadScene();
        }
        currentFavoriteNode = scene.children.OfType<Favorite>().FirstOrDefault();
        ShowNode(scene);
    }

    public void ShowNode(Base node)
    {
        _currentNode = node;
        RefreshCurrentNode();
    }

    public void RefreshCurrentNode()
    {
        List<IBaseMVController> mvcList = _mvcList;
        List<syvelinIGui3dBaseController> rows = _rows;
        _mvcList = new List<IBaseMVController>();
        _rows = new List<syvelinIGui3dBaseController>();
        foreach (IBaseMVController mvc in mvcList)
        {
            mvc.Destroy();
        }
        foreach (syvelinIGui3dBaseController row in rows)
        {
            GameObject.Destroy(row.item.gameObject);
        }

        if (_currentNode == null)
        {
            return;
        }
        foreach (Base child in _currentNode.children.ToList())
        {
            createRow(child);
        }
    }

    /// <summary>
    /// Adds the node to the current favourite unless its reference is there already, and sends the
    /// favourite to the server.
    /// </summary>
    public void AddFavoriteToCurrentNode(Base node)
    {
        if (currentFavoriteNode == null)
        {
            return;
        }
        if (!currentFavoriteNode.favoriteList.Any(x => x.reference == node.reference))
        {
            currentFavoriteNode.favoriteList.Add(node);
        }
        _eve.DispatchNodeValue(currentFavoriteNode);
    }

    void createRow(Base child)
    {
        switch (child)
        {
            case InfoColor node:
            {
                syvelinIGui3dEveRowInfoColorProController row = msFactory.CreateInfoColor(node.name);
                row.text.text = node.name;
                show(row, new infoColorMVController(node, _eve, row, this));
                break;
            }
            case Info node:
            {
                syvelinIGui3dEveRowInfoProController row = msFactory.CreateInfo(node.name);
                row.text.text = node.name;
                show(row, new infoMVController(node, _eve, row, this));
                break;
            }
            case InfoText node:
            {
                syvelinIGui3dEveRowInfoColorTextProController row = msFactory.CreateInfoColorText(node.name);
                row.text.text = node.name;
                show(row, new infoTextMVController(node, _eve, row, this));
                break;
            }
            case IPCamera node:
            {
                syvelinIGui3dEveIPCameraProController row = msFactory.CreateIPCamera(node.name);
                show(row, new ipCameraMVController(node, _eve, row, _resources, this));
                break;
            }
            case Irrigation node:
            {
                syvelinIGui3dEveIrrigationRowProController row = msFactory.CreateIrrigation(node.name);
                row.baseItemRow.text.text = node.name;
                show(row, new irrigationMVController(node, _eve, row, this));
                break;
            }
            case MapTemplate node:
            {
                syvelinIGui3dEveMapTemplateProController panel = msFactory.CreateMapTemplate(node.name);
                show(panel, new mapTemplateMVController(node, _eve, panel, _resources, this));
                // The map template's own row: a tap on it opens the panel.
                syvelinIGui3dEveRowProController row = msFactory.CreateRow(node.name);
                row.onClickedCallback += delegate { node.OpenSelected(); };
                show(row, new unknownMVController(node, _eve, row));
                break;
            }
            default:
            {
                syvelinIGui3dEveRowProController row = msFactory.CreateRow(child.name);
                show(row, new unknownMVController(child, _eve, row));
                break;
            }
        }
    }

    void show(syvelinIGui3dBaseController row, IBaseMVController mvc)
    {
        row.item.transform.parent = transform;
        _rows.Add(row);
        _mvcList.Add(mvc);
    }
}
