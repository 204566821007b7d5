// Stand-in for the chart engine's animation model: AnimationBase (the animation's time frame, which
// FadingAnimation, GrowingAnimation and MovingAnimation extend), the AnimationManager that CommonElements
// holds (the movie's frame rate, frame counts and repeat settings, as FlashGraphics reads them), and the
// rendering and animation engine interfaces that FlashGraphics implements.
namespace Dundas.Charting.WebControl
{
	public partial class AnimationBase
	{
		/// <summary>Start and end of the animation, in seconds.</summary>
		public double StartTime { get; set; }
		public double EndTime { get; set; } = 1;
	}

	internal partial class AnimationManager
	{
		internal int NumberOfFamesPerSecond = 12;
		internal int NumberOfFames = 1;
		internal int NumberOfNonRepeatedFames = 1;
		internal bool repeatAnimation;
		internal double repeatDelay;

		/// <summary>The plain PNG is not animated: a chart type's animation step starts nothing.</summary>
		internal void InitSimpleAnimation2D(DataPoint point, DataPointAnimationElement element, ChartGraphics graph, System.Drawing.PointF center) { }
	}

	internal partial class CommonElements
	{
		AnimationManager animationManager;
		internal AnimationManager AnimationManager { get { return animationManager ?? (animationManager = new AnimationManager { common = this }); } }
	}

	internal interface IChartRenderingEngine { }

	internal interface IChartAnimationEngine { }
}
