/*
 * Keeps one InfoColor scene node and its 3D GUI row in step. The constructor copies the node's
 * state onto the row, picks the row colour from the node's value, and subscribes to the node's
 * value and GUI-behaviour events, the static msUtility edit-mode event and row clicks. Value
 * changes marked Model are dispatched to the Eve client, while Controller changes redraw the row.
 * The edit mode sets timer mode, the Favorites confirm bar and the click action. Destroy must be
 * called to undo the node and edit-mode subscriptions.
 */
using UnityEngine;
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using System.Linq;

[msMVController(typeof (InfoColor))]
public class infoColorMVController : IBaseMVController
{
	public InfoColor InfoColorNode
	{
		get { return _infoColorNode; }
	}
	public IEveClientController Eve
	{
		get { return _eve; }
	}
	
	public syvelinIGui3dEveRowInfoColorProController InfoColorGfx
	{
		get { return _infoColorGfx; }
	}

	public syvelinIGui3dBaseController baseGfx
	{
		get { return _infoColorGfx; }
	}

	public string referenceID
	{
		// Returns "-1" when no node is bound, which includes every call after Destroy.
		get { return _infoColorNode == null ? "-1" : _infoColorNode.reference; }
	}
	
	public Base nodeBase
	{
		get { return _infoColorNode; }
	}

	private InfoColor _infoColorNode;
	private IEveClientController _eve;
	private syvelinIGui3dEveRowInfoColorProController _infoColorGfx;
	/// <summary>
	/// Optional; when null, the Favorites confirm-bar lookup and the refresh after an EditUI
	/// removal are skipped.
	/// </summary>
	private msSceneController _msSceneController;

	public infoColorMVController(InfoColor infoColorNode, IEveClientController eve, syvelinIGui3dEveRowInfoColorProController infoColorGfx, msSceneController msSceneController = null)
	{
		_infoColorNode = infoColorNode;
		_eve = eve;
		_infoColorGfx = infoColorGfx;
		_msSceneController = msSceneController;

		// Applies the current mode before subscribing, so the row starts in the right timer mode;
		// this runs ahead of the null check below, so onChangeEditMode guards the row itself.
		onChangeEditMode(msUtility.editMode);
		// msUtility holds this handler until Destroy removes it, so the subscription keeps this
		// controller reachable.
		msUtility.onChangeEditMode += onChangeEditMode;

		if(_infoColorNode != null && _infoColorGfx != null)
		{
			_infoColorGfx.isFeedbackBarVisible = _infoColorNode.isWaitingResponse;
			_infoColorGfx.baseItemRow.boldText = _infoColorNode.boldText;
			_infoColorGfx.baseItemRow.withoutBackground = _infoColorNode.disableCircle;

			//
			// Listen to node gui behaviour changes (hide, disable... etc...)
			//

			_infoColorNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

			//
			// Listen to node value changes
			//
			_infoColorNode.onValueChangeCallback += onValueChangeCallback;

			_infoColorGfx.SetValue(_infoColorNode.value);
			_infoColorGfx.onClickComponentCallback += onBuildOptions;

			// Only values 0 and 1 change the colour: the matching icon's colour wins when its
			// enableColors is set, otherwise color0 or color1. For example, value 1 with
			// icons[1].enableColors false shows color1, and value 2 keeps the row's current
			// colour.
			if(_infoColorNode.value == 0)
			{
				if(_infoColorNode.icons[0].enableColors)
				{
					_infoColorGfx.SetColor(new Color32(_infoColorNode.icons[0].color.r, _infoColorNode.icons[0].color.g, _infoColorNode.icons[0].color.b, _infoColorNode.icons[0].color.a));
				}
				else
				{
					_infoColorGfx.SetColor(new Color32(_infoColorNode.color0.r, _infoColorNode.color0.g, _infoColorNode.color0.b, _infoColorNode.color0.a));
				}
			}
			else if(_infoColorNode.value == 1)
			{
				if(_infoColorNode.icons[1].enableColors)
				{
					_infoColorGfx.SetColor(new Color32(_infoColorNode.icons[1].color.r, _infoColorNode.icons[1].color.g, _infoColorNode.icons[1].color.b, _infoColorNode.icons[1].color.a));
				}
				else
				{
					_infoColorGfx.SetColor(new Color32(_infoColorNode.color1.r, _infoColorNode.color1.g, _infoColorNode.color1.b, _infoColorNode.color1.a));
				}
			}
			
			// Runs after onGuiBehaviourChangeCallback is subscribed, so any behaviour change it
			// raises reaches the row.
			_infoColorNode.ComputeGuiBehaviour();
		}
	}

	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;

		if(_infoColorNode != null)
		{
			_infoColorNode.onValueChangeCallback -= onValueChangeCallback;
			_infoColorNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
		}
		_eve = null;
		_infoColorNode = null;
		_infoColorGfx = null;
	}

	public void UpdatePresentation()
	{
		if(_infoColorGfx != null)
		{
			_infoColorGfx.Update();
		}
	}

	//
	// Gui Behaviour
	//
	private void onGuiBehaviourChangeCallback(Base sender)
	{
		_infoColorGfx.IsHide = sender.isHide;
		_infoColorGfx.IsDisable = sender.isDisable;
	}

	//
	// Value Handler
	//
	private void onValueChangeCallback(Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
	{
		// Once Destroy has cleared the references, late value events stop here.
		if(!isValid())
		{
			return;
		}

		InfoColor node = sender as InfoColor;
		switch(eChanger)
		{
		case EChanger.Model:
		{
			// Value changed locally so dispatch the change
			_eve.DispatchNodeValue(sender);
			// Only a later Controller update, which reads isWaitingResponse, turns this bar off
			// again.
			_infoColorGfx.isFeedbackBarVisible = true;
		}
		break;
		case EChanger.Controller:
		{
			// Value changed by scene update
			_infoColorGfx.isFeedbackBarVisible = node.isWaitingResponse;
			_infoColorGfx.SetValue(node.value);
			if(node.value == 0)
			{
				if(node.icons[0].enableColors)
				{
					_infoColorGfx.SetColor(new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a));
				}
				else
				{
					_infoColorGfx.SetColor(new Color32(node.color0.r, node.color0.g, node.color0.b, node.color0.a));
				}
			}
			else if(node.value == 1)
			{
				if(node.icons[1].enableColors)
				{
					_infoColorGfx.SetColor(new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a));
				}
				else
				{
					_infoColorGfx.SetColor(new Color32(node.color1.r, node.color1.g, node.color1.b, node.color1.a));
				}
			}

		}
		break;
		}
	}
	
	/// <summary>
	/// The confirm bar is hidden first, so every mode starts from hidden and only Favorites can
	/// turn it back on; modes not listed below leave timer mode unchanged.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{		
		if (_infoColorGfx != null)
		{
			_infoColorGfx.baseItemRow.isConfirmActionBarVisible = false;
		}
		switch(mode)
		{
		case EEditMode.Normal:
		case EEditMode.Info:
        case EEditMode.Recording:
		{
			if(_infoColorGfx != null) _infoColorGfx.isTimerMode = false;
		}
		break;
		case EEditMode.Timer:
		case EEditMode.EditUI: 
		case EEditMode.ForceTimer:
		case EEditMode.TimerCalendar:
        {
            if (_infoColorGfx != null) _infoColorGfx.isTimerMode = true;
        }
        break;
        case EEditMode.Favorites:
        {
            if(_infoColorGfx != null)
			{
				_infoColorGfx.isTimerMode = true;
				if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
				{
					// True when the current favourite node's list holds at least one entry with
					// this node's reference.
					_infoColorGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => {return x.reference == _infoColorNode.reference;}).Count() > 0;
				}
			}
		}
		break;
		}
	}

	//
	// Validation
	//
	
	private bool isValid()
	{
		return _infoColorGfx != null && _eve != null && _infoColorNode != null;
	}

	/// <summary>
	/// Row click handler: EditUI opens an edit controller whose remove action detaches the node
	/// from its parent, Favorites adds the node to the current favourite node and shows the confirm
	/// bar, and any other mode does nothing.
	/// </summary>
	private void onBuildOptions()
	{
		switch(msUtility.editMode)
		{
		case EEditMode.EditUI:
		{
			editUIMVController mvc = new editUIMVController(_infoColorNode, _infoColorGfx, true);
			mvc.onRemoveClicked = (editUIMVController sender)=>{
				_infoColorNode.parent.RemoveChild(_infoColorNode);

				if (_msSceneController != null)
				{
					_msSceneController.RefreshCurrentNode();
				}
			};
		}
		break;
		case EEditMode.Favorites:
		{
			_msSceneController.AddFavoriteToCurrentNode(_infoColorNode);
			_infoColorGfx.baseItemRow.isConfirmActionBarVisible = true;
		}
		break;
		}
	}
}
