// Stand-in for the chart engine's Flash output: with ImageType Flash the chart is written through the
// library's FlashGraphics as an SWF movie of its series' columns, animated by the chart's animations
// whose AnimatedElements name the column's series or point (GrowingAnimation grows a column from the
// axis, MovingAnimation moves it from its start position, FadingAnimation fades it in from its start
// colour) over their time frame, at the AnimationManager's frame rate; a column no animation names is
// placed still.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Dundas.Charting.WebControl.Flash;

namespace Dundas.Charting.WebControl
{
	public class AnimationCollection : List<AnimationBase> { }

	public partial class Chart
	{
		[System.ComponentModel.Editor(typeof(AnimationCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public AnimationCollection Animations { get; } = new AnimationCollection();

		internal void SaveFlash(Stream stream)
		{
			BindElements();
			int width = PixelWidthOf(), height = PixelHeightOf();
			AnimationManager manager = Common.AnimationManager;
			double end = 0;
			foreach (AnimationBase animation in Animations)
				end = Math.Max(end, animation.EndTime);
			manager.NumberOfFames = manager.NumberOfNonRepeatedFames = (int)Math.Round(end * manager.NumberOfFamesPerSecond);

			var movie = new MemoryStream();
			var flash = new FlashGraphics(Common);
			using (var canvas = new Bitmap(width, height))
			lock (DrawingLock)
			using (flash.Graphics = Graphics.FromImage(canvas))
			{
				flash.Open(movie, new Size(width, height));
				int points = 0;
				double max = 0;
				foreach (Series series in Series)
				{
					points = Math.Max(points, series.Points.Count);
					foreach (DataPoint point in series.Points)
						max = Math.Max(max, point.YValues[0]);
				}
				float slot = (width - 20f) / Math.Max(1, points), bar = slot * 0.8f / Math.Max(1, Series.Count), bottom = height - 10f;
				for (int s = 0; s < Series.Count; s++)
					for (int p = 0; p < Series[s].Points.Count; p++)
					{
						float h = max <= 0 ? 0 : (float)(Series[s].Points[p].YValues[0] / max * (height - 20));
						var rect = new RectangleF(10 + p * slot + slot * 0.1f + s * bar, bottom - h, bar, h);
						Color color = GetSeriesColor(s);
						List<AnimationBase> animations = Animations.FindAll(a => Animates(a, Series[s], Series[s].Points[p]));
						using (var brush = new SolidBrush(color))
							if (animations.Count == 0)
								flash.FillRectangle(brush, rect);
							else
								flash.FillRectangleA(brush, Animate(color, animations), new ColorA { StartColor = Color.Empty, EndColor = Color.Empty }, Animate(rect, bottom, animations));
					}
				flash.Close();
			}
			movie.WriteTo(stream);
		}

		/// <summary>Whether the animation's AnimatedElements name the point or its series, as a whole or its points.</summary>
		bool Animates(AnimationBase animation, Series series, DataPoint point)
		{
			ArrayList parts;
			ArrayList elements = Common.AnimationManager.ConvertElementStringToObjects(animation.AnimatedElements, out parts);
			for (int i = 0; i < elements.Count; i++)
				if ((elements[i] == series || elements[i] == point)
					&& ((DataPointAnimationElement)parts[i] == DataPointAnimationElement.Point || (DataPointAnimationElement)parts[i] == DataPointAnimationElement.All))
					return true;
			return false;
		}

		/// <summary>The column's position and size from the start of its animations to the end.</summary>
		RectangleA Animate(RectangleF rect, float bottom, List<AnimationBase> animations)
		{
			var a = new RectangleA();
			ValueA[] values = { a.X, a.Y, a.Width, a.Height };
			float[] ends = { rect.X, rect.Y, rect.Width, rect.Height };
			for (int i = 0; i < 4; i++)
				values[i].StartValue = values[i].EndValue = ends[i];
			foreach (AnimationBase animation in animations)
			{
				var moving = animation as MovingAnimation;
				if (animation is GrowingAnimation)
				{
					a.Y.StartValue = bottom;
					a.Height.StartValue = 0;
				}
				else if (moving != null)
				{
					a.X.StartValue = moving.StartPositionX;
					a.Y.StartValue = moving.StartPositionY;
				}
				else
					continue;
				foreach (ValueA value in values)
				{
					value.StartTime = animation.StartTime;
					value.EndTime = animation.EndTime;
				}
			}
			return a;
		}

		/// <summary>The column's colour, faded in from a FadingAnimation's start colour.</summary>
		ColorA Animate(Color color, List<AnimationBase> animations)
		{
			var a = new ColorA { StartColor = color, EndColor = color };
			foreach (AnimationBase animation in animations)
			{
				var fading = animation as FadingAnimation;
				if (fading != null)
				{
					a.StartColor = fading.StartFillColor;
					a.StartTime = fading.StartTime;
					a.EndTime = fading.EndTime;
				}
			}
			return a;
		}
	}
}
