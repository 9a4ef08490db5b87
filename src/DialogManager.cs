/*
 * Manages a stack of pooled dialog views. Show spawns a prefab from the "DialogManager" spawn
 * pool, configures it, pushes it onto dialogCurrents and animates it in as the current dialog.
 * Hide works only on the topmost dialog: it animates that dialog out, despawns it, unloads its
 * textures, and then animates the dialog beneath it back in. For example, Show(A) then Show(B)
 * gives [A, B] with B current, and a Hide then leaves [A] with A walking in again.
 */
using System;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class DialogManager : SingletonMono<DialogManager>
{
	/// <summary>
	/// Initialization waits for the end of the first frame. Until OnInit runs, the loader, the path
	/// table and the list are all null, so any earlier Show or Hide call would throw.
	/// </summary>
	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		OnInit ();
	}

	public static void Show(DialogIndex dialogID)
	{
		Show (dialogID, null);
	}

	public static void Show(DialogIndex dialogID, DialogParams @params)
	{
		I.OnShowDialog (dialogID, @params);
	}
	
	public static void Hide()
	{
		// If no dialog is current, a null is passed on, and OnHideDialog returns without doing
		// anything.
		HideAndRun (I.curDialog, null);
	}
	
	public static void Hide(BaseDialog dialog)
	{
		HideAndRun (dialog, null);
	}

	public static void HideAndRun(BaseDialog dialog, Action callback)
	{
		I.OnHideDialog (dialog, callback);
	}
	
	private void OnHideDialog(BaseDialog curDialog, Action callback)
	{
		if (curDialog == null) 
		{
			return;
		}

		// Only the top of the stack can be hidden. A request for any other dialog is logged and
		// nothing changes.
		if (curDialog != this.curDialog) 
		{
			Debug.LogError("[DialogManager] Hide wrong dialog!!!");
			Debug.LogError("Current dialog: " + (this.curDialog != null ? this.curDialog.dialogID : DialogIndex.None));
			Debug.LogError("Hide dialog: " + curDialog.dialogID);
			return;
		}
		
		// The coroutine body runs synchronously up to its first yield, so WalkOut is called at
		// once on the dialog being hidden, before curDialog moves on.
		StartCoroutine(ExecuteWalkOut());
		dialogCurrents.Remove (curDialog);

		if (loader.IsSpawned (curDialog.gameObject.transform)) {
			loader.Despawn (curDialog.gameObject.transform);
		}
		Resources.UnloadUnusedAssets ();

		// At this point this.curDialog is still the dialog being hidden, so its own texture list
		// is the one unloaded.
		if (this.curDialog != null) {
			for (int i = 0; i < this.curDialog.texturesUnloadWhenDestroy.Count; i++) 
			{
				if(this.curDialog.texturesUnloadWhenDestroy[i] != null)
				{
					Resources.UnloadAsset (this.curDialog.texturesUnloadWhenDestroy[i]);
				}
			}

			Resources.UnloadUnusedAssets();
		}

        // The dialog below becomes current again and animates back in; with none left, no dialog
        // is current.
        if (dialogCurrents.Count > 0)
        {
            this.curDialog = dialogCurrents[dialogCurrents.Count - 1];
            StartCoroutine("ExecuteWalkIn");
        }
        else
        {
            this.curDialog = null;
        }

		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Like ExecuteWalkOut, this finishes within the StartCoroutine call and just forwards to the
	/// current dialog.
	/// </summary>
	IEnumerator ExecuteWalkIn()
	{
		if (curDialog != null) 
		{
			curDialog.WalkIn();
		}
		yield break;
	}

	IEnumerator ExecuteWalkOut()
	{
		if (curDialog != null) 
		{
			curDialog.WalkOut();
		}
		yield break;
	}
	
	public static BaseDialog CurrentDialog()
	{
		return I.curDialog;
	}

	void OnShowDialog(DialogIndex dialogID, DialogParams @params)
	{
		// The dictionary indexer throws KeyNotFoundException for an ID that has no entry, such as
		// DialogIndex.None.
		BaseDialog dialog = loader.Spawn(viewPrefabPaths[dialogID]).GetComponent<BaseDialog>();
		if (dialog == null) 
		{
			Debug.LogError("View prefab not found " + dialogID.ToString());
			return;
		}
		// Each view is reparented under the manager and reset to unit scale at its origin,
		// whatever state the pool left it in.
		dialog.transform_.SetParent(gameObject.transform);
		dialog.transform_.localScale = Vector3.one;
        dialog.transform_.localPosition = Vector3.zero;
		dialog.dialogID = dialogID;
		dialog.Setup (@params);
		dialogCurrents.Add (dialog);
		curDialog = dialog;
		StartCoroutine ("ExecuteWalkIn");
	}

#region Init
	void OnInit()
	{
		loader 			= PathologicalGames.PoolManager.Pools ["DialogManager"];
		viewPrefabPaths = new Dictionary<DialogIndex, string>();
		// Each ID maps to the name of a prefab in the pool. Add an entry here for each new
		// DialogIndex that Show must support.
		viewPrefabPaths[DialogIndex.MessageDialog] = "MessageDialog";
		viewPrefabPaths[DialogIndex.ExitGameDialog] = "ExitGameDialog";
		viewPrefabPaths[DialogIndex.DailyLoginDialog] = "DailyLoginDialog";
		viewPrefabPaths[DialogIndex.BuyZeniDialog] = "BuyZeniDialog";
		viewPrefabPaths [DialogIndex.MessageWithOptionDialog] = "MessageWithOptionDialog";
		viewPrefabPaths [DialogIndex.BuyDiamondDialog] = "BuyDiamondDialog";
		viewPrefabPaths [DialogIndex.BuyStarterPackDialog] = "BuyStarterPackDialog";
		viewPrefabPaths [DialogIndex.YesNoDialog] = "YesNoDialog";
		viewPrefabPaths [DialogIndex.BoosterDialog] = "BoosterDialog";
		viewPrefabPaths [DialogIndex.AchievementDialog] = "AchievementDialog";
		dialogCurrents  = new List<BaseDialog>();
		curDialog		= null;
	}
#endregion

	private Dictionary<DialogIndex, string> viewPrefabPaths;
	private List<BaseDialog> dialogCurrents;
	private BaseDialog curDialog;
	private SpawnPool loader;
}

/// <summary>
/// The base class carries no data. Callers pass a subclass, or null, and it reaches
/// BaseDialog.Setup unchanged, where the matching dialog reads its fields.
/// </summary>
public class DialogParams
{
}

public class MessageDialogParams : DialogParams
{
	public string msg;
}

public class MessageWithOptionDialogParams : DialogParams
{
	public string msg;
	public Action OnOptionButton;
	public Action OnBackButton;
	public string option;
	public string defaultOption;
}

public class BuyZeniDialogParams : DialogParams
{
	public int zeni;
}

public class BuyDiamondDialogParams : DialogParams
{
	public int diamond;
}

public class BuyStarterPackDialogParams : DialogParams
{
	public int zeni;
	public int diamond;
	public string fighter;
}

public class YesNoDialogParams : DialogParams
{
	public string msg;
	public Action OnYesOption;
	public Action OnNoOption;
}
