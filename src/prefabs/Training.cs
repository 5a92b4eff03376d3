namespace prefabs
{
	/// <summary>
	/// The full-screen training of units.
	/// </summary>
	public class Training : FullscreenWindow
	{
		private void OnEnable()
		{
			Feedback.AddTutorialStep(drataVio.tutorial.Tutorial.NoTrainingGroundsStep()).AddTutorialStep(drataVio.tutorial.Tutorial.TrainingStep()).MaybeShowTutorial();
		}
	}
}
