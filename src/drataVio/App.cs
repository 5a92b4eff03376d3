using System;
using System.Globalization;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.town;
using merc.core.payment;
using prefabs;
using RSG;
using scene;
using UnityEngine;

namespace drataVio
{
	/// <summary>
	/// The game's root object: its culture, the server's clock and the promise timer that it drives
	/// every frame. The server address is a setting (GAME_SERVER_URL).
	/// </summary>
	public class App : MonoBehaviour
	{
		public static readonly string APP_VERSION = "1.0.0";

		public static App instance { get; private set; }

		public static string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

		public static CultureInfo Culture { get; private set; } = CultureInfo.GetCultureInfo("en");

		public static IPromiseTimer promiseTimer = new PromiseTimer();

		public FeedbackController feedback;

		/// <summary>
		/// The store's products and purchases; made at start, since nothing else makes it.
		/// </summary>
		public static IPaymentController paymentController;

		/// <summary>
		/// Asks a named player to accept changed terms; hidden otherwise.
		/// </summary>
		public AcceptTermsDialog acceptTermsDialog;

		private static DateTime _serverNow = DateTime.UtcNow;
		private static float _serverNowAt;

		/// <summary>
		/// The server's time as of its last answer, run on with the game's clock.
		/// </summary>
		public static DateTime ServerNow
		{
			get { return _serverNow.AddSeconds(Time.realtimeSinceStartup - _serverNowAt); }
		}

		public static void SetServerNow(DateTime serverUtcNow)
		{
			_serverNow = serverUtcNow;
			_serverNowAt = Time.realtimeSinceStartup;
		}

		void Awake()
		{
			instance = this;
			promiseTimer = new PromiseTimer();
			DontDestroyOnLoad(gameObject);
			SetupCulture(false);
		}

		/// <summary>
		/// Cached constants and texts first, then the device logs in; the answer brings the
		/// player's models, and the game has started.
		/// </summary>
		void Start()
		{
			Models.LoadCached();
			paymentController = new UnityPaymentController();
			global::core.ads.AdHelper.Init();
			acceptTermsDialog.gameObject.SetActive(false);
			SocketConnection.tokenStorage = new DeviceTokenStorage();
			var device = DeviceIdentifier.Get();
			new Login(device.id, SocketConnection.tokenStorage.GetToken()).Run(result => {
				SocketConnection.tokenStorage.MaybeUpdate(device, result.token);
				Debug.Log("logged in as user " + result.userID);
				UTNotificationHelper.Init();
				Models.AddListener(Models.Types.town | Models.Types.map | Models.Types.all | Models.Types.group, WaitForNextJob);
				Controllers.town.Init();
				Controllers.map.Init();
				GameController.instance.StartWith(new TownController.DefaultState());
				// The news shows behind the name page of a new player, else at once.
				if (Models.user.NewsUnread())
					Feedback.AddNewsFlash();
				User.Changed += OnUserChanged;
				if (string.IsNullOrEmpty(Models.user.name))
					Fullscreen.Show<NameOrLogin>();
				else
					Feedback.Show();
			}, response => {
				if (response.error == "errAccountDeleted")
					Fullscreen.Show<AccountDeleted>();
			});
		}

		void OnDestroy()
		{
			User.Changed -= OnUserChanged;
			Models.RemoveListener(WaitForNextJob);
		}

		/// <summary>
		/// A named player asked to accept changed terms gets the dialog, at the start or when the
		/// device moves to that player.
		/// </summary>
		void OnUserChanged()
		{
			acceptTermsDialog.gameObject.SetActive(!string.IsNullOrEmpty(Models.user.name) && Models.user.mustAcceptTerms);
		}

		private TimerController.Timer _jobTimer;

		/// <summary>
		/// When the earliest of the models' times comes (a town job, a running battle, a transport's
		/// arrival, the robbers' end, the next ware of a production building, the next phase of a
		/// happening or the clan war's start), the server is asked once; its answer brings what
		/// changed (a battle's report among it).
		/// </summary>
		private void WaitForNextJob()
		{
			TimerController.DeregisterTimer(_jobTimer);
			var energy = Models.town.GetEnergyLevel();
			var ends = Models.town.next.Select(n => n.dtEnd).Concat(Models.map.activeBattles.Values.Select(b => b.dtEnd))
				.Concat(Models.map.transports.Values.Where(t => t.IsMoving()).Select(t => t.dtEnd.Value))
				.Concat(Models.map.outposts.Values.Select(o => o.dtEnd))
				.Concat(Models.town.buildings.Values.Where(b => b.GetCon().clazz == "production" && b.primaryEffect * energy > 0 && b.wares < b.maxWares)
					.Select(b => ServerNow.AddHours(1 / (b.primaryEffect * energy))))
				.Concat(new[] { Models.all?.happening?.dtEnd, Models.all?.groupHappening?.dtEnd, Models.all?.groupWarSchedule?.dt, Models.group?.groupWar?.dtEnd }.Where(d => d.HasValue).Select(d => d.Value))
				.Where(d => d > ServerNow).ToList();
			if (ends.Count > 0)
				_jobTimer = TimerController.RegisterTimer(ends.Min(), _ => { }, 1, () => new GetTransports().Run());
		}

		/// <summary>
		/// Opens the page that the constants' urls name, e.g. "terms_en".
		/// </summary>
		public static void OpenExternalSite(string name)
		{
			Application.OpenURL(Models.con.game.TryGetUrl(name));
		}

		void Update()
		{
			promiseTimer.Update(Time.deltaTime);
		}

		/// <summary>
		/// German devices get German, every other language English; applyToThread also formats
		/// numbers and dates in that culture.
		/// </summary>
		public void SetupCulture(bool applyToThread)
		{
			Culture = CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? "de" : "en");
			if (applyToThread)
				CultureInfo.CurrentCulture = Culture;
		}
	}
}
