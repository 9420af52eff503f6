/*
 * Runs a five-digit PIN pad as an absolute layout: a row of circles at the top shows how many
 * digits are entered, and a four-row key grid below sends every key press through one shared
 * command into a digit buffer. Each layout pass sizes and places the keys from the space
 * available. When the fifth digit arrives, the buffer goes to the bindable PinValidator delegate,
 * a false result shakes the view, and the buffer is then cleared either way. After every buffer
 * change the consent handler is told whether screen capture is allowed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Rectangle = Xamarin.Forms.Rectangle;

namespace Activation
{
    sealed class PinPadView : AbsoluteLayout
    {
        /// <summary>
        /// Holds exactly DigitCount ellipses, which UpdateEllipseFills reaches by index, so their
        /// order is the fill order.
        /// </summary>
        private readonly StackLayout passcodeHolder;

        /// <summary>
        /// Row and column indexes here set each key's position in LayoutChildren; the null entry
        /// leaves the cell left of 0 empty.
        /// </summary>
        private readonly Button[][] buttons;

        public static readonly BindableProperty PinValidatorProperty = BindableProperty.Create(
            nameof(PinValidator),
            typeof(Func<string, Task<bool>>),
            typeof(PinPadView),
            null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Must be set before a fifth digit is entered, because HandleButtonClick awaits it
        /// directly.
        /// </summary>
        public Func<string, Task<bool>> PinValidator
        {
            get => (Func<string, Task<bool>>) GetValue(PinValidatorProperty);
            set => SetValue(PinValidatorProperty, value);
        }

        /// <summary>
        /// Typed digits, never more than DigitCount long.
        /// </summary>
        readonly List<char> passcode = new List<char>(DigitCount);

        /// <summary>
        /// Diameter of each circle and the fixed height of the top strip, which LayoutChildren
        /// subtracts before sizing keys.
        /// </summary>
        const int PassDimen = 26;

        const int DigitCount = 5;

        public PinPadView()
        {
            passcodeHolder = BuildPasscodePlaceholder();

            buttons = BuildButtons();

            HeightRequest = 546;
            WidthRequest = 400;
        }

        StackLayout BuildPasscodePlaceholder()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            for (int i = 0; i < DigitCount; i++)
            {
                layout.Children.Add(new Ellipse
                {
                    HeightRequest = PassDimen,
                    WidthRequest = PassDimen,
                    MinimumHeightRequest = PassDimen,
                    MinimumWidthRequest = PassDimen,
                    Stroke = Brush.White
                });
            }

            // With only width proportional, the strip spans the full width at the top and is
            // PassDimen tall.
            Children.Add(layout, new Rectangle(0, 0, 1, PassDimen), AbsoluteLayoutFlags.WidthProportional);

            return layout;
        }

        Button[][] BuildButtons()
        {
            var buttonHorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false);

            var buttonCommand = new Command<string>(HandleButtonClick);

            // Every key shares buttonCommand and is told apart only by CommandParameter, which
            // HandleButtonClick reads.
            Button BuildButton(string text, string value)
            {
                var button = new Button
                {
                    Text = text,
                    CommandParameter = value,
                    Command = buttonCommand
                };

                button.HorizontalOptions = buttonHorizontalOptions;
                button.VerticalOptions = buttonHorizontalOptions;

                button.BackgroundColor = Color.White;

                button.TextColor = Color.FromRgb(37, 41, 62);

                Children.Add(button);

                return button;
            }

            // The backspace key shows the ⌫ glyph on Android or on OS major version 7 and up, and
            // "<" elsewhere.
            return new[]
            {
                new [] {BuildButton("1","1"),BuildButton("2","2"),BuildButton("3","3")},
                new [] {BuildButton("4","4"),BuildButton("5","5"),BuildButton("6","6")},
                new [] {BuildButton("7","7"),BuildButton("8","8"),BuildButton("9","9")},
                new []
                {
                    null,
                    BuildButton("0","0"),
                    BuildButton(
                        Device.RuntimePlatform == Device.Android ||
                        DeviceInfo.Version.Major >= 7
                            ? "⌫"
                            : "<",
                        "backspace")
                }
            };
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            // In key units, the grid is 10 wide (three 2-unit keys, two 1-unit gaps, 1-unit
            // margins) and 13 tall (four rows, three gaps, margins), capped at 40. For example,
            // 400x546 gives min(40, 40, 520/13=40) = 40.
            var keySize = Math.Min(40, Math.Min(width / 10, (height - PassDimen) / 13));

            // With keySize 40 this gives left = 40 and top = 26 + 0 + 40 = 66, so column j starts
            // at 40 + 120j.
            var left = (width - keySize * 10) / 2 + keySize;
            var top = PassDimen + (height - PassDimen - keySize * 13) / 2 + keySize;

            for (var i = 0; i < buttons.Length; i++)
            {
                var row = buttons[i];
                for (var j = 0; j < row.Length; j++)
                {
                    var currentButton = row[j];

                    if (currentButton == null)
                    {
                        continue;
                    }

                    currentButton.WidthRequest = keySize * 2;

                    currentButton.HeightRequest = keySize * 2;

                    // keySize + 2 is half of the laid-out side 2·keySize + 4, so each key is drawn
                    // as a circle.
                    currentButton.CornerRadius = (int) keySize + 2;

                    currentButton.FontSize = 0.66 * keySize;

                    // Keys are laid out 2 units larger on every side than their requested size,
                    // centred on the same spot.
                    currentButton.Layout(new Rectangle(left + j * keySize * 3 - 2, top + i * keySize * 3 - 2, keySize * 2 + 4, keySize * 2 + 4));
                }
            }
        }

        async void HandleButtonClick(string value)
        {
            if (value == "backspace")
            {
                if (passcode.Count > 0)
                {
                    passcode.RemoveAt(passcode.Count - 1);
                    UpdateEllipseFills();
                }
            }
            else
            {
                // Presses are dropped while the buffer is full, which includes the time spent
                // awaiting the validator.
                if (passcode.Count >= DigitCount)
                {
                    return;
                }

                passcode.Add(value[0]);
                UpdateEllipseFills();

                if (passcode.Count == DigitCount)
                {
                    var code = new string(passcode.ToArray());

                    if (!await PinValidator(code))
                    {
                        VibrateAnimation();
                    }

                    // Clears after both success and failure, so the pad is reset for the next
                    // attempt.
                    passcode.Clear();
                    UpdateEllipseFills();
                }
            }
        }

        void UpdateEllipseFills()
        {
            var fillCount = passcode.Count;

            // Capture is allowed only when no digit or all five are entered.
            DependencyService.Get<IConsentHandler>().AllowScreenCapture(fillCount == 0 || fillCount == DigitCount);

            for (var i = 0; i < DigitCount; i++)
            {
                (passcodeHolder.Children[i] as Ellipse).Fill = i < fillCount ? Brush.White : Brush.Transparent;
            }
        }

        private void VibrateAnimation()
        {
            // Aborting first lets a new failure restart the shake from rest.
            this.AbortAnimation(nameof(VibrateAnimation));

            this.Animate(
                nameof(VibrateAnimation),
                progress =>
                {
                    // Moves through two full sine periods of 8 units over 250 ms; at progress
                    // 0.125 the offset is 8.
                    TranslationX = 8 * Math.Sin(Math.PI * 4 * progress);
                },
                rate: 64,
                length: 250,
                easing: Easing.Linear,
                finished: (f, c) => { TranslationX = 0; });
        }
    }
}
