/*
 * Base class for dialogs: on Awake it caches the RectTransform of the child named Content, and
 * subclasses override the empty WalkIn, Setup and WalkOut hooks.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


	public class BaseDialog : CachedMonoBehaviour
	{
		public DialogIndex             dialogID;
		protected RectTransform contentRect;
		public List<Texture2D> texturesUnloadWhenDestroy;

		private void Awake()
		{
			contentRect = transform_.Find("Content").GetComponent<RectTransform>();
		}

		public virtual  void WalkIn()
		{

		}

		public virtual  void Setup(DialogParams dialogParams)
		{

		}

		public virtual  void WalkOut()
		{

		}
	}
