/*
 * Keeps one InfoText scene node and its 3D GUI row in step, showing a colour and a text picked by
 * the node's value. The constructor copies canvas height, feedback state, bold text and scale onto
 * the row, subscribes to node value and GUI-behaviour events, edit-mode changes and row clicks,
 * then draws the value. Model changes are dispatched to the Eve client and raise the feedback bar;
 * Controller changes redraw colour and text with the same rule as the constructor. Destroy undoes
 * the node and edit-mode subscriptions and clears the references.
 */
using UnityEngine;
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using System.Linq;

[msMVController(typeof (InfoText))]
public class infoTextMVController : IBaseMVController
{
	public InfoText InfoTextNode
	{
		get { return _infoTextNode; }
	}
	public IEveClientController Eve
	{
		get { return _eve; }
	}
	
	public syvelinIGui3dEveRowInfoColorTextProController InfoTextGfx
	{
		get { return _infoTextGfx; }
	}

	public syvelinIGui3dBaseController baseGfx
	{
		get { return _infoTextGfx; }
	}

	public string referenceID
	{
		// Yields "-1" while no node is bound, including after Destroy.
		get { return _infoTextNode == null ? "-1" : _infoTextNode.reference; }
	}
	
	public Base nodeBase
	{
		get { return _infoTextNode; }
	}

	private InfoText _infoTextNode;
	private IEveClientController _eve;
	private syvelinIGui3dEveRowInfoColorTextProController _infoTextGfx;
	/// <summary>
	/// Optional; onChangeEditMode and the EditUI remove action skip their scene-controller work
	/// when it is null.
	/// </summary>
	private msSceneController _msSceneController;

	public infoTextMVController(InfoText infoTextNode, IEveClientController eve, syvelinIGui3dEveRowInfoColorTextProController infoTextGfx, msSceneController msSceneController = null)
	{
		_infoTextNode = infoTextNode;
		_eve = eve;
		_infoTextGfx = infoTextGfx;
		_msSceneController = msSceneController;

		// Called before the node and row are checked, hence the null guards inside
		// onChangeEditMode.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;

		if(_infoTextNode != null && _infoTextGfx != null)
		{

			_infoTextGfx.mapHSize = _infoTextNode.scene.canvas.h;
			_infoTextGfx.isFeedbackBarVisible = _infoTextNode.isWaitingResponse;
			_infoTextGfx.baseItemRow.boldText = _infoTextNode.boldText;
			//
			// Listen to node gui behaviour changes (hide, disable... etc...)
			//

			_infoTextNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

			//
			// Listen to node value changes
			//
			_infoTextNode.onValueChangeCallback += onValueChangeCallback;

			_infoTextGfx.textScaleFactor = _infoTextNode.scaleFactor;
			_infoTextGfx.onClickComponentCallback += onBuildOptions;
			_infoTextGfx.mapHSize = _infoTextNode.scene.canvas.h;

			// Value 0 uses text0 and value 1 uses text1 whatever the icon flag; the flag only
			// picks the colour, icons[i].color when enableColors is set, otherwise color0 or
			// color1. For example, value 0 with icons[0].enableColors true shows icons[0].color
			// with text0, and any other value leaves colour and text unset.
			if(_infoTextNode.value == 0)
			{
				if(_infoTextNode.icons[0].enableColors)
				{
					InfoTextGfx.SetColor(new Color32(_infoTextNode.icons[0].color.r, _infoTextNode.icons[0].color.g, _infoTextNode.icons[0].color.b, _infoTextNode.icons[0].color.a));
					InfoTextGfx.SetText(_infoTextNode.text0, - 1);
				}
				else
				{
					InfoTextGfx.SetColor(new Color32(_infoTextNode.color0.r, _infoTextNode.color0.g, _infoTextNode.color0.b, _infoTextNode.color0.a));
					InfoTextGfx.SetText(_infoTextNode.text0, - 1);
				}
			}
			else if(_infoTextNode.value == 1)
			{
				if(_infoTextNode.icons[1].enableColors)
				{
					_infoTextGfx.SetColor(new Color32(_infoTextNode.icons[1].color.r, _infoTextNode.icons[1].color.g, _infoTextNode.icons[1].color.b, _infoTextNode.icons[1].color.a));
					_infoTextGfx.SetText(_infoTextNode.text1, - 1);
				}
				else
				{
					_infoTextGfx.SetColor(new Color32(_infoTextNode.color1.r, _infoTextNode.color1.g, _infoTextNode.color1.b, _infoTextNode.color1.a));
					_infoTextGfx.SetText(_infoTextNode.text1, - 1);
				}
			}
			
			// Called once the behaviour handler is attached, so a change it raises reaches the
			// row.
			_infoTextNode.ComputeGuiBehaviour();
		}
	}

	/// <summary>
	/// Removes the static edit-mode and node subscriptions and nulls the references, which makes
	/// isValid false for any later value event.
	/// </summary>
	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;

		if(_infoTextNode != null)
		{
			_infoTextNode.onValueChangeCallback -= onValueChangeCallback;
			_infoTextNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
		}
		_eve = null;
		_infoTextNode = null;
		_infoTextGfx = null;
	}

	public void UpdatePresentation()
	{
		if(_infoTextGfx != null)
		{
			_infoTextGfx.Update();
		}
	}

	//
	// Gui Behaviour
	//
	private void onGuiBehaviourChangeCallback(Base sender)
	{
		_infoTextGfx.IsHide = sender.isHide;
		_infoTextGfx.IsDisable = sender.isDisable;
	}

	//
	// Value Handler
	//
	private void onValueChangeCallback(Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
	{
		if(!isValid())
		{
			return;
		}

		InfoText node = sender as InfoText;
		switch(eChanger)
		{
		case EChanger.Model:
		{
			// Value changed locally so dispatch the change
			_eve.DispatchNodeValue(sender);
			// Stays on until a Controller update finds the node no longer reporting
			// isWaitingResponse.
			_infoTextGfx.isFeedbackBarVisible = true;
		}
		break;
		case EChanger.Controller:
		{
			// Value changed by scene update
			_infoTextGfx.isFeedbackBarVisible = node.isWaitingResponse;
			// Same value rule as the constructor: 0 and 1 pick text and colour, and other values
			// leave both as they were.
			if(node.value == 0)
			{
				if(node.icons[0].enableColors)
				{
					_infoTextGfx.SetColor(new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a));
					_infoTextGfx.SetText(node.text0, - 1);
				}
				else
				{
					_infoTextGfx.SetColor(new Color32(node.color0.r, node.color0.g, node.color0.b, node.color0.a));
					_infoTextGfx.SetText(node.text0, - 1);
				}
			}
			else if(node.value == 1)
			{
				if(node.icons[1].enableColors)
				{
					_infoTextGfx.SetColor(new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a));
					_infoTextGfx.SetText(node.text1, - 1);
				}
				else
				{
					_infoTextGfx.SetColor(new Color32(node.color1.r, node.color1.g, node.color1.b, node.color1.a));
					_infoTextGfx.SetText(node.text1, - 1);
				}
			}

		}
		break;
		}
	}
	
	private void onChangeEditMode(EEditMode mode)
	{		
		// Clearing the confirm bar first means only the Favorites branch can show it again.
		if (_infoTextGfx != null)
		{
			_infoTextGfx.baseItemRow.isConfirmActionBarVisible = false;
		}

		switch(mode)
		{
		case EEditMode.Normal:
		case EEditMode.Info:
        case EEditMode.Recording:
		{
			if(_infoTextGfx != null) _infoTextGfx.isTimerMode = false;
		}
		break;
		case EEditMode.Timer:
		case EEditMode.EditUI: 
		case EEditMode.ForceTimer:
		case EEditMode.TimerCalendar:
        {
            if (_infoTextGfx != null) _infoTextGfx.isTimerMode = true;
        }
        break;
        case EEditMode.Favorites:
        {
            if(_infoTextGfx != null)
			{
				_infoTextGfx.isTimerMode = true;
				if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
				{
					// True when at least one favourite in the current list shares this node's
					// reference.
					_infoTextGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => {return x.reference == _infoTextNode.reference;}).Count() > 0;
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
		return _infoTextGfx != null && _eve != null && _infoTextNode != null;
	}

	/// <summary>
	/// On row click, EditUI opens an edit controller whose remove action detaches the node and
	/// refreshes the scene, while Favorites adds the node as a favourite.
	/// </summary>
	private void onBuildOptions()
	{
		switch(msUtility.editMode)
		{
		case EEditMode.EditUI:
		{
			editUIMVController mvc = new editUIMVController(_infoTextNode, _infoTextGfx, true);
			mvc.onRemoveClicked = (editUIMVController sender)=>{
				_infoTextNode.parent.RemoveChild(_infoTextNode);

				if (_msSceneController != null)
				{
					_msSceneController.RefreshCurrentNode();
				}
			};
		}
		break;
		case EEditMode.Favorites:
		{
			_msSceneController.AddFavoriteToCurrentNode(_infoTextNode);

			// The confirm bar is shown only for items whose visual style is not NONE.
			if (_infoTextGfx.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.NONE)
			{
				_infoTextGfx.baseItemRow.isConfirmActionBarVisible = true;
			}
		}
		break;
		}
	}
}
