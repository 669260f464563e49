/*
 * Base for offer actions shown in a popup. It holds the action's context data and the popup's
 * UIElements, resolves context keys to elements by id, binds buttons and labels, and raises
 * Processed. Subclasses override Show, TimeOut and Dispose and call OnProcessed once their outcome
 * is known. OnProcessed also sets Finished.
 */
using System;
using UnityEngine;

namespace Offers
{
	public abstract class OfferPopupAction : IDisposable
	{
		protected ActionData data;
		private UIElement[] elements;

		protected OfferPopupAction(ActionData data, UIElement[] elements)
		{
			this.data = data;
			this.elements = elements;

			object result;

			// This runs in the base constructor, before any subclass constructor body, so the
			// title is set for every action whose context holds TITLE_TEXT.
			if (data != null && data.context.TryGetValue(Constants.ContextKeys.TITLE_TEXT, out result)) {
				InitializeLabel(Constants.ContextKeys.TITLE_LABEL_ID, (string)result);
			}
		}

		public event EventHandler<OfferActionEventArgs> Processed;

		public bool Finished { get; private set; }

		public virtual void Dispose()
		{
		}

		public GameObject GetGameObjectById(string id)
		{
			UIElement uiElement = GetUIElementById(id);

			if (uiElement != null) {
				return uiElement.gameObject;
			}

			return null;
		}

		public UIElement GetUIElementById(string id)
		{
			if (elements != null) {
				// A linear scan that returns the first match, so the earlier element wins when ids
				// repeat; a null array yields null.
				for (int i = 0; i < elements.Length; i++) {
					UIElement element = elements[i];

					if (element.id == id) {
						return element;
					}
				}
			}

			return null;
		}

		public virtual void Show()
		{
		}

		public virtual void TimeOut()
		{
		}

		protected void AddCoins(long coins)
		{
			GameLogicAdapter.AddCoins(coins);
		}

		protected GameObject GetGameObjectFromContext(string contextId)
		{
			object result;

			// Requires data to be non-null; a missing key yields null.
			if (data.context.TryGetValue(contextId, out result)) {
				string id = (string)result;

				return GetGameObjectById(id);
			}

			return null;
		}

		protected T GetUIElementFromContext<T>(string contextId) where T : Component
		{
			object result;

			if (data != null && data.context.TryGetValue(contextId, out result)) {
				string id = (string)result;
				UIElement uiElement = GetUIElementById(id);

				if (uiElement != null) {
					// Takes the first T under the element, counting inactive children. The element
					// must contain a T, or indexing the empty array throws.
					return uiElement.GetComponentsInChildren<T>(true)[0];
				}
			}

			return null;
		}

		protected UIButton InitializeButton(string keyId, EventDelegate.Callback callback)
		{
			UIButton button = GetUIElementFromContext<UIButton>(keyId);

			if (button != null) {
				// EventDelegate.Set replaces the existing onClick delegates instead of adding one,
				// so a second call rebinds the button.
				EventDelegate.Set(button.onClick, callback);
			}

			return button;
		}

		protected UILabel InitializeLabel(string keyId, string text)
		{
			UILabel label = GetUIElementFromContext<UILabel>(keyId);

			if (label != null) {
				label.text = text;
			}

			return label;
		}

		protected void OnProcessed(OfferActionEventArgs e)
		{
			// Finished is set before the listeners run, so a handler that checks it already sees
			// true.
			Finished = true;

			if (Processed != null) {
				Processed(this, e);
			}
		}
	}
}
