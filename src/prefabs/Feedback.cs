/*
 * Static shortcut to the FeedbackController held in App.instance.feedback. Every method forwards
 * to the controller of the same name, and Add methods hand back that method's return value.
 */
using drataVio;
using drataVio.tutorial;

namespace prefabs {

public static class Feedback {

	/// <summary>
	/// The controller is looked up again on every call, so if App.instance.feedback is replaced,
	/// later calls reach the new one. A null instance or field makes the call throw.
	/// </summary>
	private static FeedbackController feedback() {
		return App.instance.feedback;
	}
	
	public static void Show() {
		feedback().Show();
	}
	
	public static void Next() {
		feedback().Next();
	}


	public static FeedbackController AddFeedbackMessage(string message, scene.audio.Sound sound) {
		return feedback().AddFeedbackMessage(message, sound);
	}
	
	
	public static FeedbackController AddTutorialStep(ATutorialStep step) {
		return feedback().AddTutorialStep(step);
	}
	
	public static void MaybeShowTutorial() {
		feedback().MaybeShowTutorial();
	}


	public static void AddPaymentOffer() {
		feedback().AddPaymentOffer();
	}

	public static void AddDailyReward() {
		feedback().AddDailyReward();
	}

	public static void AddNewsFlash() {
		feedback().AddNewsFlash();
	}
	
	public static void DiscardBattleReport(int battleID) {
		feedback().DiscardBattleReport(battleID);
	}
	

}

}
