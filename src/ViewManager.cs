/*
 * Singleton that shows one screen view at a time, spawned by name from the pool "ViewManager".
 * Each switch stores the target, params and callback and updates the static history in stackView.
 * If nothing is shown it spawns the target at once; otherwise it first runs ExecuteWalkOut, which
 * unloads and despawns the current view. New views are set up at hiddenPosition, then
 * ExecuteWalkIn moves them to shownPosition, waits their WalkIn seconds and fires the callback.
 * Switching needs Initialize to have built the name map and pool first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class ViewManager : SingletonMono<ViewManager>
{
	/// <summary>
	/// Runs once the first frame ends. It replaces the static history with an empty list and opens
	/// the serialized currentViewIndex. Any ViewIndex missing from this map makes SpawnNextView
	/// throw.
	/// </summary>
	private IEnumerator Initialize()
	{
		yield return new WaitForEndOfFrame();
		this.viewNames = new Dictionary<ViewIndex, string>();
		ViewManager.stackView = new List<ViewIndex>();
		this.viewNames[ViewIndex.EmptyView] = "EmptyView";
		this.viewNames[ViewIndex.MenuView] = "MenuView";
		this.viewNames[ViewIndex.ArcadeView] = "ArcadeView";
		this.viewNames[ViewIndex.VersusView] = "VersusView";
		this.viewNames[ViewIndex.PrepareFightView] = "PrepareFightView";
		this.viewNames[ViewIndex.SettingView] = "SettingView";
		this.viewNames[ViewIndex.CreditView] = "CreditView";
		this.viewNames[ViewIndex.PauseView] = "PauseView";
		this.viewNames[ViewIndex.HelpView] = "HelpView";
		this.viewNames[ViewIndex.SelectModeView] = "SelectModeView";
		this.viewNames[ViewIndex.ShopView] = "ShopView";
		this.viewNames[ViewIndex.RewardView] = "RewardView";
		this.viewNames[ViewIndex.IAPShopView] = "IAPShopView";
		this.viewNames[ViewIndex.TutorialView] = "TutorialView";
		this.viewNames[ViewIndex.CasinoView] = "CasinoView";
		this.viewPool = PoolManager.Pools["ViewManager"];
		ViewManager.SwitchView(this.currentViewIndex);
		yield break;
	}

	private void Start()
	{
		base.StartCoroutine(this.Initialize());
	}

	/// <summary>
	/// Reads the top entry without removing it; DoSwitchView pops it once it sees the target equals
	/// the top. With stack [Menu, Setting] while on Help, this goes to Setting and leaves [Menu].
	/// An empty stack throws.
	/// </summary>
	public static void SwitchPrevious(ViewParams viewParams = null, Action switchAction = null)
	{
		int index = ViewManager.stackView.Count - 1;
		ViewIndex viewID = ViewManager.stackView[index];
		ViewManager.SwitchView(viewID, viewParams, switchAction);
	}

	/// <summary>
	/// After the clear, DoSwitchView pushes the view being left, if one is shown, so the history
	/// ends up holding only that entry.
	/// </summary>
	public static void BackEmptyWithView(ViewIndex viewID, ViewParams viewParams = null, Action switchAction = null)
	{
		ViewManager.stackView.Clear();
		ViewManager.SwitchView(viewID, viewParams, switchAction);
	}

	public static void SwitchView(Action switchAction)
	{
		ViewManager.SwitchView(ViewIndex.EmptyView, null, switchAction);
	}

	private void AfterWalkOut(bool force = false)
	{
	}

	/// <summary>
	/// Stopping both coroutines by name lets a new switch interrupt one in progress. Its target,
	/// params and callback replace the earlier ones before they are used.
	/// </summary>
	private void DoSwitchView(ViewIndex viewID, ViewParams viewParams, Action switchAction)
	{
		base.StopCoroutine("ExecuteWalkIn");
		base.StopCoroutine("ExecuteWalkOut");
		this.currentViewIndex = viewID;
		this.pendingParams = viewParams;
		this.switchCallback = switchAction;
		// Switching to the top of the history counts as going back and pops it; any other target
		// pushes the view being left, unless a switch still walking it out pushed it already.
		if (ViewManager.stackView.Count > 0)
		{
			int index = ViewManager.stackView.Count - 1;
			ViewIndex viewIndex = ViewManager.stackView[index];
			// Example: stack [Menu] with Setting shown. Target Menu pops the stack to []; target
			// Shop pushes Setting, giving [Menu, Setting].
			if (viewIndex == this.currentViewIndex)
			{
				ViewManager.stackView.RemoveAt(index);
			}
			else if (this.currentView != null && viewIndex != this.currentView.viewID)
			{
				ViewManager.stackView.Add(this.currentView.viewID);
			}
		}
		else if (this.currentView != null)
		{
			ViewManager.stackView.Add(this.currentView.viewID);
		}
		if (this.currentView == null)
		{
			this.SpawnNextView();
		}
		else
		{
			base.StartCoroutine("ExecuteWalkOut");
		}
	}

	public static void SwitchView(ViewIndex viewID, Action switchAction)
	{
		SingletonMono<ViewManager>.I.DoSwitchView(viewID, null, switchAction);
	}

	private void RefreshCurrentView()
	{
		if (this.currentView != null)
		{
			this.currentView.Refresh();
		}
	}

	/// <summary>
	/// Despawns a view left spawned by an interrupted switch, then spawns the target hidden and
	/// runs Setup before it is shown.
	/// </summary>
	private void SpawnNextView()
	{
		if (this.nextView != null)
		{
			this.viewPool.Despawn(this.nextView.transform);
		}
		this.nextView = this.viewPool.Spawn(this.viewNames[this.currentViewIndex]).GetComponent<View>();
		if (this.nextView == null)
		{
			Debug.LogError("[ViewManager] Not found " + this.currentViewIndex.ToString());
			return;
		}
		this.PlaceHidden(this.nextView);
		this.nextView.Setup(this.pendingParams);
		base.StartCoroutine("ExecuteWalkIn");
	}

	/// <summary>
	/// Promotes nextView and stamps its viewID, the value DoSwitchView later pushes onto the
	/// history.
	/// </summary>
	private IEnumerator ExecuteWalkIn()
	{
		this.currentView = this.nextView;
		this.currentView.viewID = this.currentViewIndex;
		this.nextView = null;
		this.currentView.PreWalkIn();
		this.PlaceShown(this.currentView);
		yield return new WaitForSeconds(this.currentView.WalkIn());
		this.currentView.WalkedIn();
		if (this.switchCallback != null)
		{
			this.switchCallback();
		}
		yield break;
	}

	/// <summary>
	/// Each yield null moves the following step to a later frame. The next view is spawned from the
	/// currentViewIndex and pendingParams that DoSwitchView stored.
	/// </summary>
	private IEnumerator ExecuteWalkOut()
	{
		this.currentView.PreWalkOut();
		yield return new WaitForSeconds(this.currentView.WalkOut());
		this.currentView.WalkedOut();
		yield return null;
		this.currentView.SwitchingView();
		yield return null;
		if (this.currentView != null)
		{
			foreach (Texture2D texture in this.currentView.texturesUnloadWhenDestroy)
			{
				if (texture != null)
				{
					Resources.UnloadAsset(texture);
				}
			}
			this.viewPool.Despawn(this.currentView.transform);
		}
		this.currentView = null;
		yield return null;
		this.AfterWalkOut(false);
		this.SpawnNextView();
		yield return null;
		yield break;
	}

	public static void RefreshView()
	{
		SingletonMono<ViewManager>.I.RefreshCurrentView();
	}

	private void PlaceShown(View view)
	{
		view.transform.SetParent(base.gameObject.transform);
		view.transform.localScale = Vector3.one;
		view.transform.localPosition = this.shownPosition;
	}

	public static void SwitchView(ViewIndex viewID, ViewParams viewParams, Action switchAction = null)
	{
		SingletonMono<ViewManager>.I.DoSwitchView(viewID, viewParams, switchAction);
	}

	public static void SwitchView(ViewIndex viewID)
	{
		SingletonMono<ViewManager>.I.DoSwitchView(viewID, null, null);
	}

	/// <summary>
	/// Parks the view far along negative x while Setup runs; PlaceShown later moves it to
	/// shownPosition.
	/// </summary>
	private void PlaceHidden(View view)
	{
		view.transform.SetParent(base.gameObject.transform);
		view.transform.localScale = Vector3.one;
		view.transform.localPosition = this.hiddenPosition;
	}

	/// <summary>
	/// History of views left, newest last; it is static, so every instance shares it.
	/// </summary>
	public static List<ViewIndex> stackView = new List<ViewIndex>();

	/// <summary>
	/// The serialized starting view; after that, the latest requested target, which runs ahead of
	/// currentView during a walk-out.
	/// </summary>
	public ViewIndex currentViewIndex;

	private Action switchCallback;

	private Dictionary<ViewIndex, string> viewNames;

	private View currentView;

	private Vector3 hiddenPosition = new Vector3(-1000000f, 0f, 0f);

	private View nextView;

	private ViewParams pendingParams;

	private SpawnPool viewPool;

	private Vector3 shownPosition = Vector3.zero;
}
