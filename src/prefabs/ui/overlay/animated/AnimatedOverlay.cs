/*
 * Plays a full-screen reward animation in three phases: items pop in over a darkening background,
 * a pause follows, then each item flies to its HUD spot, where a counter may count up to the
 * current value. The static AnimatedOverlay facade reaches the controller through GameController
 * and builds a Content from a consumed inventory item or a granted reward. Waypoint picks each
 * item's target, and AnimatedOverlayTarget resolves it through a static instance. Tools holds the
 * frame-driven fade, scale, wait, count and move coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using drataVio.core;
using drataVio.models;
using models.types;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.overlay.animated
{
	public static class AnimatedOverlay
	{
		/// <summary>
		/// Looked up on every call, so the facade keeps no state of its own.
		/// </summary>
		private static AnimatedOverlayController animatedOverlay()
		{
			return scene.GameController.instance.animatedOverlay;
		}
		
		private static void Show(Content content)
		{
			animatedOverlay().Show(content);
		}

		public static void Show(drataVio.core.actions.ConsumeInventoryItem.Result consumed)
		{
			Show(Content.For(consumed));
		}

		public static void Show(Reward reward)
		{
			Show(Content.For(reward));
		}

		public static void SetOnClose(Action onCloseAction)
		{
			animatedOverlay().SetOnClose(onCloseAction);
		}

		/// <summary>
		/// Visible means the controller's GameObject is active; Show activates it and PostDisappear
		/// deactivates it.
		/// </summary>
		public static bool IsVisible()
		{
			return animatedOverlay().gameObject.activeSelf;
		}

		/// <summary>
		/// Goes through OnClick, so it does nothing while no items are showing.
		/// </summary>
		public static void Close()
		{
			animatedOverlay().OnClick();
		}
	}

	public sealed class AnimatedOverlayController : MonoBehaviour
	{	
		[Header("Timings")]
		public float bgFadeInDuration = 0.3f;
		public float bgFadeOutDuration = 0.3f;
		public float itemFadeInDuration = 0.3f;
		public float itemChargesCountDuration = 0.5f;
		public float itemFlyDuration = 0.5f;
		public float pauseDuration = 2.0f;
		public float appearDelay = 0.3f;
		
		public Text caption;
		public Text description;

		[Header("Background")]
		public Image background;
		public float bgAlphaMax = 0.9f;

		[Header("Item")]
		public AnimatedOverlayItem itemPrefab;
		private const int ITEM_WIDTH = 222;
		/// <summary>
		/// Non-null from Show until PostDisappear; OnClick treats it as the "currently playing"
		/// flag.
		/// </summary>
		private AnimatedOverlayItem[] _currentItems;
		/// <summary>
		/// One-shot callback that is run and cleared in PreDisappear; a later SetOnClose replaces
		/// any pending one.
		/// </summary>
		private Action _onCloseAction;
		private const int ITEM_Y_DELTA = -50;

		public void OnClick()
		{
			if (_currentItems == null)
			{
				return;
			}
			
			// Stops the running Play sequence before InstantDisappear destroys the items it
			// animates.
			StopAllCoroutines();
			InstantDisappear();
		}

		public void SetOnClose(Action onCloseAction)
		{
			_onCloseAction = onCloseAction;
		}

		public void Show(Content content)
		{
			_currentItems = new AnimatedOverlayItem[content.animatedItems.Length];
			// Lays the items out in a row centred on the overlay: with 3 items, centerOffset is
			// -222, so x positions are -222, 0 and 222, each 50 units below centre.
			float centerOffset = -ITEM_WIDTH / 2.0f * (content.animatedItems.Length - 1);
			int i = 0;
			foreach (Content.AnimatedItem animatedItem in content.animatedItems)
			{
				Vector3 pos = Vector3.zero;
				pos.x += centerOffset + i * ITEM_WIDTH;
				pos.y += ITEM_Y_DELTA;
				// Each item becomes a child of the overlay; SetData leaves it at scale zero until
				// its Appear runs.
				AnimatedOverlayItem aoi = Instantiate(itemPrefab, transform);
				aoi.transform.localPosition = pos;
				aoi.SetData(animatedItem);
				_currentItems[i] = aoi;
				i++;
			}

			gameObject.SetActive(true);

			// Activates the object first because coroutines cannot start on an inactive
			// GameObject.
			StartCoroutine(Play(content));
		}

		/// <summary>
		/// Play waits one appearDelay per item because the item animations run in parallel. It then
		/// waits pauseDuration, and finally runs the sequential flights and background fade.
		/// </summary>
		private IEnumerator Play(Content content)
		{
			yield return AppearOverlapping(content);
			yield return Tools.Wait(pauseDuration);
			yield return Disappear();
		}

		/// <summary>
		/// Appearances overlap: each item's Appear runs as its own coroutine, and with the defaults
		/// the next one starts 0.3 s later while earlier items are still scaling and counting.
		/// </summary>
		private IEnumerator AppearOverlapping(Content content)
		{
			caption.text = content.caption;
			description.text = content.description;
			caption.SetActive(true);
			description.SetActive(true);

			StartCoroutine(Tools.FadeAlpha(background, 0.0f, bgAlphaMax, bgFadeInDuration));

			foreach (AnimatedOverlayItem item in _currentItems)
			{
				StartCoroutine(item.Appear(itemFadeInDuration, itemChargesCountDuration));
				yield return Tools.Wait(appearDelay);
			}
		}
		
		/// <summary>
		/// Runs at the start of both the animated and the instant close, so the callback fires
		/// before any flight rather than after.
		/// </summary>
		private void PreDisappear()
		{
			if (_onCloseAction != null)
			{
				_onCloseAction();
				_onCloseAction = null;
			}
			
			caption.SetActive(false);
			description.SetActive(false);
		}

		private void PostDisappear()
		{
			this.SetActive(false);

			foreach (AnimatedOverlayItem item in _currentItems)
			{
				// A close during an item's flight stops it before it hides its target.
				item.HideTarget();
				Destroy(item.gameObject);
			}

			// Marks the overlay as idle for OnClick.
			_currentItems = null;
			
			Feedback.Show();
		}

		private void InstantDisappear()
		{
			PreDisappear();
			PostDisappear();
		}
		
		/// <summary>
		/// Items fly one at a time, each waiting for the previous flight to finish, and the
		/// background fades out only after the last one.
		/// </summary>
		private IEnumerator Disappear()
		{
			PreDisappear();
			
			foreach (AnimatedOverlayItem item in _currentItems)
			{
				yield return item.Disappear(itemFlyDuration);
			}
			
			yield return Tools.FadeAlpha(background, bgAlphaMax, 0.0f, bgFadeOutDuration);
			
			PostDisappear();
		}
	}


	public sealed class AnimatedOverlayItem : MonoBehaviour
	{
		public Image icon;
		public Text charges;

		private Content.AnimatedItem _animatedItem;

		/// <summary>
		/// Starts the item at scale zero with empty charges text; Appear grows it and fills in the
		/// count.
		/// </summary>
		public void SetData(Content.AnimatedItem animatedItem)
		{
			_animatedItem = animatedItem;
			icon.sprite = _animatedItem.sprite;
			charges.text = "";
			transform.localScale = Vector3.zero;
		}

		public IEnumerator Appear(float fadeInDuration, float countUpDuration)
		{
			Func<int, string> formatter = GetFormatter(_animatedItem);

			// Pop-in: 60% of fadeInDuration scaling from 0 to 1.2, 20% holding, 20% settling to 1,
			// which with 0.3 s is 0.18 s, 0.06 s and 0.06 s.
			yield return Tools.FadeScale(transform, 0.0f, 1.2f, fadeInDuration * 0.6f);
			yield return Tools.Wait(fadeInDuration * 0.2f);
			yield return Tools.FadeScale(transform, 1.2f, 1.0f, fadeInDuration * 0.2f);

			// Counts up only when there is more than one charge; the final text is written in
			// every case, so a single item shows its formatted 1 at once.
			if (_animatedItem.charges > 1)
			{
				yield return Tools.CountUp(charges, 0, _animatedItem.charges, countUpDuration, formatter);
			}
			
			charges.text = formatter(_animatedItem.charges);
		}

		public IEnumerator Disappear(float duration)
		{			
			// Resolved when the flight starts, so a wares counter carries the value read from the
			// models at that moment.
			AnimatedOverlayTarget.Components target = AnimatedOverlayTarget.GetTargetComponents(_animatedItem.target);
			target.SetActive(true);
			charges.SetActive(false);

			if (target.text)
			{
				// Counts from the current value minus this item's charges up to the current value;
				// for example, money at 1,500 with 300 charges runs from 1,200 to 1,500.
				int v = target.currentValue - _animatedItem.charges;
				StartCoroutine(Tools.CountUp(target.text, v, target.currentValue, duration, GetFormatter(_animatedItem)));
			}
			
			// Scales from 1 to 2 and back to 0 over the same duration as the move, so the item
			// vanishes as it arrives.
			StartCoroutine(UpAndDown(duration));
			
			yield return Tools.MoveTo(transform, target.transform.position, duration);
			
			// The target is shown only during the flight; HideTarget covers a flight that is cut
			// short.
			target.SetActive(false);
		}

		public void HideTarget()
		{
			AnimatedOverlayTarget.GetTargetComponents(_animatedItem.target).SetActive(false);
		}

		private IEnumerator UpAndDown(float duration)
		{
			yield return Tools.FadeScale(transform, 1.0f, 2.0f, duration * 0.5f);
			yield return Tools.FadeScale(transform, 2.0f, 0.0f, duration * 0.5f);
		}

		/// <summary>
		/// Chooses the charge label by reward class: for example, 3 reads "3 x", 5 reads "+ 5", and
		/// elite rewards, avatar items and decorations show nothing. Unknown classes log a warning
		/// and fall back to plain grouped numbers.
		/// </summary>
		private static Func<int, string> GetFormatter(Content.AnimatedItem animatedItem)
		{
			switch (animatedItem.clazz)
			{
				case "avatarItem":
					return emptyFormatter;
				case "avatarItemChoice": 
					return numTimesFormatter;
				case "booster": 
					return numTimesFormatter;
				case "constructionTime": 
					return timeFormatter;
				case "decoration":
					return emptyFormatter;
				case "durationItem": 
					return numTimesFormatter;
				case "other":
					return animatedItem.type == "elite" ? emptyFormatter : plusNumFormatter;
				case "production": 
					return numTimesFormatter;
				case "resource": 
					return shortNumFormatter;
				case "units": 
					return numFormatter;
				default:
					Debug.LogWarning($"animatedItem clazz = {animatedItem.clazz}, type = {animatedItem.type} using fallback format");
					return numFormatter;
			}
		}

		private static String timeFormatter(int v)
		{
			return Utilities.FormatTime(v);
		}

		private static String numFormatter(int v)
		{
			return v.ToString("N0");
		}

		private static String numTimesFormatter(int v)
		{
			return v.ToString("N0") + " x";
		}

		private static String plusNumFormatter(int v)
		{
			return "+ " + v.ToString("N0");
		}

		private static String emptyFormatter(int v)
		{
			return "";
		}

		private static String shortNumFormatter(int v)
		{
			return Utilities.ShortNum(v, false);
		}

	}

	public sealed class AnimatedOverlayTarget : MonoBehaviour
	{
		
		public RectTransform shop;
		public RectTransform building;
		[Header("Rank")]
		public RectTransform rank;
		public Image icon;
		[Header("Units")]
		public RectTransform offense;
		public RectTransform defense;

		[Header("Wares Targets")]
		public RectTransform coin;
		public RectTransform money;
		public RectTransform amber;
		public RectTransform iron;
		public RectTransform cloth;
		public RectTransform silver;
		
		[Header("Wares Values")]
		public Text coinText;
		public Text moneyText;
		public Text amberText;
		public Text ironText;
		public Text clothText;
		public Text silverText;
		
		[Header("Avatar")]
		public RectTransform avatar;
		public AvatarLogo avatarLogo;
		
		/// <summary>
		/// Set in Awake; the static GetTargetComponents reads it, so an AnimatedOverlayTarget must
		/// have woken before any flight.
		/// </summary>
		private static AnimatedOverlayTarget _instance;

		private void Awake()
		{
			_instance = this;
		}

		/// <summary>
		/// Refreshes the rank icon, avatar and wares labels each time the targets are enabled; a
		/// ware at or above its maximum is drawn in red.
		/// </summary>
		private void OnEnable()
		{
			User user = Models.user;
			Town town = Models.town;
			
			icon.sprite = Models.con.GetRankSprite(user.rank);

			coinText.text = Utilities.ShortNum(user.coin, false);
			moneyText.text = Utilities.ShortNum(town.wares.money, false);
			amberText.text = Utilities.ShortNum(town.wares.amber, false);
			ironText.text = Utilities.ShortNum(town.wares.iron, false);
			clothText.text = Utilities.ShortNum(town.wares.cloth, false);
			silverText.text = Utilities.ShortNum(town.wares.silver, false);

			moneyText.color = town.wares.money < town.maxWares.money ? Color.white : Color.red;
			amberText.color = town.wares.amber < town.maxWares.amber ? Color.white : Color.red;
			ironText.color = town.wares.iron < town.maxWares.iron ? Color.white : Color.red;
			clothText.color = town.wares.cloth < town.maxWares.cloth ? Color.white : Color.red;
			silverText.color = town.wares.silver < town.maxWares.silver ? Color.white : Color.red;

			avatarLogo.SetData(Models.user.image);
		}
		
		/// <summary>
		/// Only coin and the five wares return a counter and its current value for the count-up;
		/// units shares the offense rect. An enum value with no case throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static Components GetTargetComponents(Waypoint.Target target)
		{
			User user = Models.user;
			Town town = Models.town;
			
			switch (target)
			{
				case Waypoint.Target.shop:
					return new Components(_instance.shop);
				case Waypoint.Target.rank:
					return new Components(_instance.rank);
				case Waypoint.Target.offense:
					return new Components(_instance.offense);
				case Waypoint.Target.defense:
					return new Components(_instance.defense);
				case Waypoint.Target.units:
					return new Components(_instance.offense);
				case Waypoint.Target.building:
					return new Components(_instance.building);
				case Waypoint.Target.coin:
					return new Components(_instance.coin, _instance.coinText, user.coin);
				case Waypoint.Target.money:
					return new Components(_instance.money, _instance.moneyText, town.wares.money);
				case Waypoint.Target.amber:
					return new Components(_instance.amber, _instance.amberText, town.wares.amber);
				case Waypoint.Target.iron:
					return new Components(_instance.iron, _instance.ironText, town.wares.iron);
				case Waypoint.Target.cloth:
					return new Components(_instance.cloth, _instance.clothText, town.wares.cloth);
				case Waypoint.Target.silver:
					return new Components(_instance.silver, _instance.silverText, town.wares.silver);
				case Waypoint.Target.avatar:
					return new Components(_instance.avatar);
				default:
					throw new ArgumentOutOfRangeException(nameof(target), target, null);
			}
		}

		/// <summary>
		/// Components built from a transform alone leave text null and currentValue 0, and
		/// Disappear's text check skips the count-up for them.
		/// </summary>
		public sealed class Components
		{
			public readonly RectTransform transform;
			public readonly Text text;
			public readonly int currentValue;

			public Components(RectTransform transform)
			{
				this.transform = transform;
			}
			
			public Components(RectTransform transform, Text text, int currentValue)
			{
				this.transform = transform;
				this.text = text;
				this.currentValue = currentValue;
			}
			
			public void SetActive(bool b)
			{
				transform.SetActive(b);
			}
		}
	}

	public sealed class Content
	{
		public readonly string caption;
		public readonly string description;
		public readonly AnimatedItem[] animatedItems;

		/// <summary>
		/// Reachable only through the For factories.
		/// </summary>
		private Content(string caption, string description, params AnimatedItem[] animatedItems)
		{
			this.caption = caption;
			this.description = description;
			this.animatedItems = animatedItems;
		}

		public static Content For(drataVio.core.actions.ConsumeInventoryItem.Result consumed)
		{
			// Rewards with an amount of zero or less are skipped, so a consumed item may yield
			// fewer animated items than it received.
			List<AnimatedItem> animatedItems = new List<AnimatedItem>(consumed.received.Length);
			foreach (Reward reward in consumed.received)
			{
				if (reward.amount > 0)
				{
					animatedItems.Add(AnimatedItem.FromInventory(reward));
				}
			}

			// The caption key is given "item" and the item's caption as arguments, and the
			// description comes from the consumed item.
			return new Content(Models.i18n.Get("animatedOverview_inventory_caption", new object[] {"item", consumed.item.GetCaption()}), consumed.item.GetDescription(), animatedItems.ToArray());
		}

		public static Content For(Reward reward)
		{
			return new Content(Models.i18n.Get("animatedOverview_reward_caption"), GetAddedItemCaption(reward), AnimatedItem.ToInventory(reward));
		}

		private static string GetAddedItemCaption(Reward reward)
		{
			// Boosters, decorations, coins and elite rewards get their caption alone; every other
			// reward adds a second line with the nowInInventory text.
			if (reward.clazz == "booster" || reward.clazz == "decoration" || (reward.clazz == "resource" && reward.type == "coin") || (reward.clazz == "other" && reward.type == "elite"))
			{
				return reward.GetCaption();
			}

			return reward.GetCaption() + "\n" + Models.i18n.Get("nowInInventory");
		}

		public sealed class AnimatedItem
		{
			public readonly string clazz;
			public readonly string type;
			public readonly int charges;
			public readonly Sprite sprite;
			public readonly Waypoint.Target target;

			/// <summary>
			/// charges is the reward amount; sprite and target are fixed when the item is created.
			/// </summary>
			private AnimatedItem(Reward reward, Waypoint.Target target)
			{
				this.clazz = reward.clazz;
				this.type = reward.type;
				this.charges = reward.amount;
				this.sprite = reward.GetSprite();
				this.target = target;
			}
			
			/// <summary>
			/// Rewards being granted are routed by TargetByReward, while items coming out of a
			/// consumed inventory item use TargetByInventory.
			/// </summary>
			public static AnimatedItem ToInventory(Reward reward)
			{
				return new AnimatedItem(reward, Waypoint.TargetByReward(reward));
			}
			
			public static AnimatedItem FromInventory(Reward reward)
			{
				return new AnimatedItem(reward, Waypoint.TargetByInventory(reward));
			}
		}
	}

	public static class Tools
	{
		/// <summary>
		/// Every Tools coroutine advances by Time.deltaTime once per frame, so it stalls while
		/// timeScale is 0. Each one sets its exact end value after the loop, which also covers a
		/// duration of zero or less, where the loop never runs.
		/// </summary>
		public static IEnumerator FadeAlpha(Graphic image, float start, float end, float duration)
		{
			float invDuration = 1.0f / duration;
			float elapsed = 0;

			Color c = image.color;

			while(elapsed < duration)
			{
				elapsed += Time.deltaTime;

				c.a = Mathf.Lerp(start, end, elapsed * invDuration);
			
				image.color = c;

				yield return null;
			}
		
			c.a = end;
			image.color = c;
		}

		public static IEnumerator Wait(float duration)
		{
			float elapsed = 0;
		
			while(elapsed < duration)
			{
				elapsed += Time.deltaTime;

				yield return null;
			}
		}

		public static IEnumerator FadeScale(Transform target, float start, float end, float duration)
		{
			float invDuration = 1f / duration;
			Vector2 startVector = new Vector2(start, start);
			Vector2 endVector = new Vector2(end, end);
			float elapsed = 0;
		
			while(elapsed < duration)
			{
				elapsed += Time.deltaTime;

				target.localScale = Vector2.Lerp(startVector, endVector, elapsed * invDuration);
			
				yield return null;
			}
		
			target.localScale = endVector;
		}
		
		/// <summary>
		/// Intermediate values are lerped as floats and then rounded; for example, 0 to 10 over 0.5
		/// s shows 4 after 0.2 s.
		/// </summary>
		public static IEnumerator CountUp(Text target, int start, int end, float duration, Func<int, string> formatter)
		{
			float invDuration = 1f / duration;
			float elapsed = 0;
		
			while(elapsed < duration)
			{
				elapsed += Time.deltaTime;

				float d = Mathf.Lerp(start, end, elapsed * invDuration);
				target.text = formatter(Mathf.RoundToInt(d));
			
				yield return null;
			}
		
			target.text = formatter(end);
		}
		
		/// <summary>
		/// Works in world space; the start is taken when the coroutine first runs, and the
		/// destination is fixed at call time.
		/// </summary>
		public static IEnumerator MoveTo(Transform transform, Vector3 targetPosition, float duration)
		{
			float invDuration = 1f / duration;
			Vector3 startPosition = transform.position;
			float elapsed = 0;
		
			while(elapsed < duration)
			{
				elapsed += Time.deltaTime;

				transform.position = Vector3.Lerp(startPosition, targetPosition, elapsed * invDuration);
			
				yield return null;
			}
		
			transform.position = targetPosition;
		}
	}

	public static class Waypoint
	{
		public enum Target
		{
			shop,
			rank,
			offense,
			defense,
			units,
			building,
			coin,
			money,
			amber,
			iron,
			cloth,
			silver,
			avatar
		}

		/// <summary>
		/// A resource reward's type is parsed as a Target name, so "iron" maps to the iron counter;
		/// a type with no matching member makes Enum.Parse throw. Unlisted classes throw
		/// InvalidOperationException.
		/// </summary>
		public static Target TargetByInventory(Reward reward)
		{
			switch (reward.clazz)
			{
				case "avatarItem": 
					return Target.avatar;
				case "avatarItemChoice":
					return Target.avatar;
				case "constructionTime":
					return Target.building;
				case "durationItem":
					return Target.shop;
				case "other":
					return Target.rank;
				case "resource": 
					return (Target)Enum.Parse(typeof(Target), reward.type);
				case "units":
					return Target.units;
				default:
					throw new InvalidOperationException("TargetByInventory - reward = " + reward);
			}
		}

		/// <summary>
		/// Most classes go to the shop. Boosters go to defense for the two defensive types and to
		/// offense otherwise, coin goes to the coin counter, elite goes to rank and decorations go
		/// to building.
		/// </summary>
		public static Target TargetByReward(Reward reward)
		{
			switch (reward.clazz)
			{
				case "avatarItemChoice":
					return Target.shop;
				case "booster":
					return (reward.type == "powerDefensive" || reward.type == "healthDefensive") ? Target.defense : Target.offense;
				case "constructionTime":
					return Target.shop;
				case "decoration":
					return Target.building;
				case "durationItem":
					return Target.shop;
				case "other":
					return reward.type == "elite" ? Target.rank : Target.shop;
				case "production":
					return Target.shop;
				case "resource": 
					return reward.type == "coin" ? Target.coin : Target.shop;
				case "units":
					return Target.shop;
				default:
					throw new InvalidOperationException("TargetByReward - reward = " + reward);
			}
		}
	}
}
