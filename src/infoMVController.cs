/*
 * Keeps one Info scene node and its 3D GUI text row in step, showing the node's value either raw
 * or formatted through msUtility when the node has TextFormat entries. The constructor copies
 * scale, canvas height, feedback state, value and colour onto the row, then subscribes to node,
 * edit-mode and click events. Model changes go to the Eve client, Controller changes redraw the
 * text, and Destroy undoes the node and edit-mode subscriptions.
 */
using UnityEngine;
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using System.Linq;

[msMVController(typeof (Info))]
public class infoMVController : IBaseMVController
{
	public Info InfoNode
	{
		get { return _infoNode; }
	}
	public IEveClientController Eve
	{
		get { return _eve; }
	}
	
	public syvelinIGui3dEveRowInfoProController InfoGfx
	{
		get { return _infoGfx; }
	}

	public syvelinIGui3dBaseController baseGfx
	{
		get { return _infoGfx; }
	}

	public string referenceID
	{
		get { return _infoNode == null ? "-1" : _infoNode.reference; }
	}
	
	public Base nodeBase
	{
		get { return _infoNode; }
	}

	private Info _infoNode;
	private IEveClientController _eve;
	private syvelinIGui3dEveRowInfoProController _infoGfx;
	private msSceneController _msSceneController;

	public infoMVController(Info infoNode, IEveClientController eve, syvelinIGui3dEveRowInfoProController infoGfx, msSceneController msSceneController = null)
	{
		_infoNode = infoNode;
		_eve = eve;
		_infoGfx = infoGfx;
		_msSceneController = msSceneController;

		// Runs ahead of the null check, so onChangeEditMode guards each row access itself.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;

		if(_infoNode != null && _infoGfx != null)
		{
			_infoGfx.baseItemRow.boldText = _infoNode.boldText;
			//
			// Listen to node gui behaviour changes (hide, disable... etc...)
			//
			_infoNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
			//
			// Listen to node value changes
			//
			_infoNode.onValueChangeCallback += onValueChangeCallback;

			_infoGfx.textScaleFactor = _infoNode.scaleFactor;
			_infoGfx.mapHSize = _infoNode.scene.canvas.h;
			_infoGfx.baseItemRow.isFeedbackBarVisible = _infoNode.isWaitingResponse;

			// A TextFormat count of 0 shows the value as is; one or more entries are converted
			// with AsMSTextFormat and used to format the value.
			if (_infoNode.TextFormat.Count > 0)
			{
				_infoGfx.SetValue(msUtility.AsTextFormatString(_infoNode.value, msUtility.AsMSTextFormat(_infoNode.TextFormat)));
			}
			else
			{
				_infoGfx.SetValue(_infoNode.value);
			}
			
			// The text colour is read once here; later value events never update it.
			ColorByte cb = _infoNode.GetColor();
			_infoGfx.textColor = new Color32(cb.r, cb.g, cb.b, cb.a);

			_infoNode.ComputeGuiBehaviour();

			_infoGfx.onClickComponentCallback += onBuildOptions;
		}
	}

	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;

		if(_infoNode != null)
		{
			_infoNode.onValueChangeCallback -= onValueChangeCallback;
			_infoNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
		}
		_eve = null;
		_infoNode = null;
		_infoGfx = null;
	}

	public void UpdatePresentation()
	{
		if(_infoGfx != null)
		{
			_infoGfx.Update();
		}
	}

	//
	// Gui Behaviour
	//
	private void onGuiBehaviourChangeCallback(Base sender)
	{
		_infoGfx.IsHide = sender.isHide;
		_infoGfx.IsDisable = sender.isDisable;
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

		Info node = sender as Info;
		
		// Set before the switch, so the bar follows isWaitingResponse for both Model and
		// Controller changes.
		_infoGfx.baseItemRow.isFeedbackBarVisible = node.isWaitingResponse;
		
		switch(eChanger)
		{
		case EChanger.Model:
		{
			// Value changed locally so dispatch the change
			_eve.DispatchNodeValue(sender);
		}
		break;
		case EChanger.Controller:
		{
			// Value changed by scene update
			if (node.TextFormat.Count > 0)
			{
				_infoGfx.SetValue(msUtility.AsTextFormatString(node.value, msUtility.AsMSTextFormat(node.TextFormat)));
			}
			else
			{
				_infoGfx.SetValue(node.value);
			}
		}
		break;
		}
	}
	
	/// <summary>
	/// The confirm bar starts hidden; Normal, Info and Recording clear timer mode, while the timer
	/// modes, EditUI and Favorites set it.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{		
		if (_infoGfx != null)
		{
			_infoGfx.baseItemRow.isConfirmActionBarVisible = false;
		}

		switch(mode)
		{
		case EEditMode.Normal:
		case EEditMode.Info:
		case EEditMode.Recording:
		{
			if(_infoGfx != null) _infoGfx.isTimerMode = false;
		}
		break;
		case EEditMode.Timer:
		case EEditMode.EditUI: 
		case EEditMode.ForceTimer:
		case EEditMode.TimerCalendar:
		{
			if(_infoGfx != null) _infoGfx.isTimerMode = true;
		}
		break;
		case EEditMode.Favorites:
        {
            if(_infoGfx != null)
			{
				_infoGfx.isTimerMode = true;
				if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
				{
					// True when any entry of the current favourite list has this node's reference.
					_infoGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => {return x.reference == _infoNode.reference;}).Count() > 0;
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
		return _infoGfx != null && _eve != null && _infoNode != null;
	}

	private void onBuildOptions()
	{
		switch(msUtility.editMode)
		{
		case EEditMode.EditUI:
		{
			editUIMVController mvc = new editUIMVController(_infoNode, _infoGfx, true);
			// Assigned to the edit controller and run when it reports removal; the scene refresh
			// happens only if a scene controller was passed in.
			mvc.onRemoveClicked = (editUIMVController sender)=>{
				_infoNode.parent.RemoveChild(_infoNode);

				if (_msSceneController != null)
				{
					_msSceneController.RefreshCurrentNode();
				}
			};
		}
		break;
		case EEditMode.Favorites:
		{
			_msSceneController.AddFavoriteToCurrentNode(_infoNode);

			// Unlike the colour row, this row shows the confirm bar only when the row item's
			// visual style is not NONE.
			if (_infoGfx.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.NONE)
			{
				_infoGfx.baseItemRow.isConfirmActionBarVisible = true;
			}
		}
		break;
		}
	}
}
