/*
 * Shows progress on a ProgressBar whose value, colours and height are bound to this control's
 * properties, and moves Progress gradually towards a target. A change to AnimatedProgress or
 * AnimationLength calls StartAnimation. That method captures the start value, the target and the
 * length at that moment and starts a 16 ms timer, and each tick sets Progress by linear
 * interpolation until the time is used up. Because Progress is two-way, each tick is also pushed
 * back to whatever Progress is bound to. The counter in _animation is the only state shared
 * between runs.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A progress indicator that animates Progress (two-way) towards AnimatedProgress over
    /// AnimationLength milliseconds. Changing either restarts the animation from the current
    /// Progress, so a shorter length finishes the run sooner.
    /// </summary>
    public class ProgressRing : ContentView
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressRing), 0d, BindingMode.TwoWay);
        public static readonly BindableProperty AnimatedProgressProperty = BindableProperty.Create(nameof(AnimatedProgress), typeof(double), typeof(ProgressRing), 0d,
            propertyChanged: (bindable, oldValue, newValue) => ((ProgressRing)bindable).StartAnimation());
        public static readonly BindableProperty AnimationLengthProperty = BindableProperty.Create(nameof(AnimationLength), typeof(double), typeof(ProgressRing), 0d,
            propertyChanged: (bindable, oldValue, newValue) => ((ProgressRing)bindable).StartAnimation());
        public static readonly BindableProperty RingBaseColorProperty = BindableProperty.Create(nameof(RingBaseColor), typeof(Color), typeof(ProgressRing), Color.Transparent);
        public static readonly BindableProperty RingProgressColorProperty = BindableProperty.Create(nameof(RingProgressColor), typeof(Color), typeof(ProgressRing), Color.White);
        public static readonly BindableProperty RingThicknessProperty = BindableProperty.Create(nameof(RingThickness), typeof(double), typeof(ProgressRing), 6d);

        /// <summary>
        /// Each StartAnimation increments this counter, and the running timer compares its captured
        /// number to it on every tick.
        /// </summary>
        private int _animation;

        public ProgressRing()
        {
            var bar = new ProgressBar { VerticalOptions = LayoutOptions.Center };
            bar.SetBinding(ProgressBar.ProgressProperty, new Binding(nameof(Progress), source: this));
            bar.SetBinding(ProgressBar.ProgressColorProperty, new Binding(nameof(RingProgressColor), source: this));
            bar.SetBinding(BackgroundColorProperty, new Binding(nameof(RingBaseColor), source: this));
            // RingThickness drives the bar's HeightRequest, so a thicker ring is simply a taller
            // bar.
            bar.SetBinding(HeightRequestProperty, new Binding(nameof(RingThickness), source: this));
            Content = bar;
        }

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        public double AnimatedProgress
        {
            get => (double)GetValue(AnimatedProgressProperty);
            set => SetValue(AnimatedProgressProperty, value);
        }

        public double AnimationLength
        {
            get => (double)GetValue(AnimationLengthProperty);
            set => SetValue(AnimationLengthProperty, value);
        }

        public Color RingBaseColor
        {
            get => (Color)GetValue(RingBaseColorProperty);
            set => SetValue(RingBaseColorProperty, value);
        }

        public Color RingProgressColor
        {
            get => (Color)GetValue(RingProgressColorProperty);
            set => SetValue(RingProgressColorProperty, value);
        }

        public double RingThickness
        {
            get => (double)GetValue(RingThicknessProperty);
            set => SetValue(RingThicknessProperty, value);
        }

        private void StartAnimation()
        {
            // A newer run replaces the running one, which stops at its next tick.
            var run = ++_animation;
            // Start, target and length are read once here. Later changes reach a running animation
            // only by starting a new run, which the change callbacks of AnimatedProgress and
            // AnimationLength do.
            var from = Progress;
            var to = AnimatedProgress;
            var length = AnimationLength;
            var clock = Stopwatch.StartNew();
            Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (run != _animation)
                {
                    return false;
                }

                // Example: animating from 0.2 to 0.8 over 500 ms, a tick at 250 ms gives fraction
                // 0.5 and Progress 0.5. A length of zero or less jumps straight to the target on
                // the first tick.
                var fraction = length <= 0 ? 1 : Math.Min(1, clock.ElapsedMilliseconds / length);
                Progress = fraction >= 1 ? to : from + (to - from) * fraction;
                // Returning false ends the timer, so the run stops on the tick that reaches the
                // target. That tick sets the target exactly rather than interpolating.
                return fraction < 1;
            });
        }
    }
}
