/*
 * Builds one listing card entirely in code and returns it. Every visual is bound by property name
 * to the card's binding context, so the same tree shows whichever item it is given. Colors and
 * label styles come from application resources, so those keys must exist with matching types, or
 * the lookup or cast throws before anything is built. The finished card is a single-cell Grid
 * inside an SfCardView. It stacks five layers in order: an image rotator at the back, then a price
 * badge, two info buttons, a captioned detail strip and a dial button on top.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using Xamarin.CommunityToolkit.Effects;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Cards;

namespace CalmeVan.Views.Home
{
    public partial class HomePage : ContentPage
    {


        private object LoadListingTemplate()
        {
            // All four resources are read once up front and captured by the nested builders below,
            // so every part of the card shares the same colors and styles.
            var orangeColor = (Color)Application.Current.Resources["IconOrangeColor"];
            var whiteColor = (Color)Application.Current.Resources["WhiteColor"];
            var priceStyle = (Style)Application.Current.Resources["HomeStyleLable7"];
            var detailStyle = (Style)Application.Current.Resources["HomeStyleLable1"];

            // Images page vertically, with the dot strip on the right. Each entry of the bound
            // collection is drawn through the template that CreateProductImageTemplate returns.
            var rotator = new SfRotator()
            {
                NavigationDirection = NavigationDirection.Vertical,
                NavigationStripPosition = NavigationStripPosition.Right,
                SelectedDotColor = orangeColor,
                ItemTemplate = CreateProductImageTemplate(),
            };
            rotator.SetBinding(SfRotator.ItemsSourceProperty, "product_Images");

            // The two values are bound to separate spans so they can share one label with a
            // literal space between them. For example, values "A" and "B" display as "A B".
            var amountSpan = new Span();
            amountSpan.SetBinding(Span.TextProperty, "amount");
            var roomTypeAmountSpan = new Span();
            roomTypeAmountSpan.SetBinding(Span.TextProperty, "amountforroomtype");

            var amountLabel = new Label()
            {
                TextColor = whiteColor,
                Style = priceStyle,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString()
                {
                    Spans =
                    {
                        amountSpan,
                        new Span(){ Text = " " },
                        roomTypeAmountSpan
                    }
                },
            };
            // The fixed "Rs: " label has no column set, so it lands in column 0, which is sized to
            // its text. The bound amount goes in column 1.
            Grid.SetColumn(amountLabel, 1);

            var priceBadge = new Grid()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Children =
                {
                    new PancakeView()
                    {
                        // This background has no row or column, so it fills the badge behind the
                        // text grid. The corner radius arguments run top-left, top-right,
                        // bottom-left, bottom-right, so only the bottom-right corner is rounded.
                        // At 0.7 opacity the image shows through.
                        BackgroundColor = orangeColor,
                        Opacity = 0.7,
                        CornerRadius = new CornerRadius(0, 0, 0, 70),
                    },
                    new Grid()
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        ColumnSpacing = 0,
                        Padding = new Thickness(10, 10, 30, 15),
                        ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = GridLength.Auto },
                            new ColumnDefinition{ Width = new GridLength(0.08, GridUnitType.Star) },
                        },
                        Children =
                        {
                            new Label()
                            {
                                Text = "Rs: ",
                                TextColor = whiteColor,
                                Style = priceStyle,
                                VerticalOptions = LayoutOptions.Center,
                            },
                            amountLabel
                        }
                    },
                }
            };

            // The local function captures the shared colors. Each call makes a fresh frame and
            // gesture recognizer, so no view or handler instance is shared between cards or
            // buttons.
            Frame CreateInfoButton(string glyph, EventHandler tapped)
            {
                var frame = new Frame()
                {
                    HasShadow = false,
                    BackgroundColor = whiteColor,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    CornerRadius = 20,
                    Padding = new Thickness(5),
                    Content = new Image()
                    {
                        BackgroundColor = Color.Transparent,
                        Source = new FontImageSource()
                        {
                            Size = 40,
                            Color = orangeColor,
                            FontFamily = "Usericons",
                            Glyph = glyph,
                        }
                    }
                };
                // The frame's own shadow is turned off, so the shadow shown is the one described
                // by these toolkit attached properties: grey, offset 2 down, radius 6.
                frame.SetValue(ShadowEffect.ColorProperty, Color.FromHex("#909090"));
                frame.SetValue(ShadowEffect.OffsetYProperty, 2d);
                frame.SetValue(ShadowEffect.RadiusProperty, 6d);

                var tap = new TapGestureRecognizer();
                // Binding the parameter to "." passes the whole listing item. The Tapped handler
                // can then tell which card was tapped from the event arguments.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                tap.Tapped += tapped;
                frame.GestureRecognizers.Add(tap);
                return frame;
            }

            // The two buttons sit side by side at the top-right of the card, each wired to its own
            // page handler.
            var infoButtons = new StackLayout()
            {
                Margin = new Thickness(0, 10, 10, 40),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    CreateInfoButton("\uDB80\uDF4E", MpInfo_Tapped),
                    CreateInfoButton("\uDB80\uDEFD", CadInfo_Tapped),
                }
            };

            var roomTypeLabel = new Label()
            {
                FontSize = 18,
                TextColor = whiteColor,
                Style = detailStyle,
            };
            // FontSize is set directly, so it takes precedence over any font size the shared style
            // sets.
            roomTypeLabel.SetBinding(Label.TextProperty, "roomType");

            var postedLabel = new Label()
            {
                TextColor = whiteColor,
                Style = detailStyle,
            };
            // The date is shown as the full month name, a two-digit day and a four-digit year,
            // after the words "posted on".
            postedLabel.SetBinding(Label.TextProperty, "dateTimePosted", stringFormat: "posted on {0:MMMM dd, yyyy}");

            // A long address is cut to a single line and prefixed with "at ".
            var addressLabel = new Label()
            {
                MaxLines = 1,
                TextColor = whiteColor,
                Style = detailStyle,
            };
            addressLabel.SetBinding(Label.TextProperty, "address", stringFormat: "at {0}");

            var details = new Grid()
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    new Xamarin.Forms.Shapes.Path()
                    {
                        // The 180-degree X rotation flips the shape vertically. Stretch.Fill
                        // scales the path to the 80-unit height and the available width, ignoring
                        // its own proportions. The negative margins push it 3 past each side and
                        // 10 upward, and it sits behind the text stack in the same cell.
                        RotationX = 180,
                        HeightRequest = 80,
                        Margin = new Thickness(-3, -10, -3, 0),
                        Opacity = 0.7,
                        Fill = new SolidColorBrush(orangeColor),
                        Stroke = new SolidColorBrush(orangeColor),
                        Aspect = Stretch.Fill,
                        Data = (Xamarin.Forms.Shapes.Geometry)new Xamarin.Forms.Shapes.PathGeometryConverter().ConvertFromInvariantString("m296.51905,176.80674l326.9634,0l3.02744,169.3733c-146.19816,-31.53049 -215.46341,-27.61 -331.99998,-0.69141l2.00915,-168.68189l-0.00001,0z"),
                    },
                    new StackLayout()
                    {
                        Padding = new Thickness(5, 2, 5, 2),
                        Spacing = 5,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Margin = new Thickness(0),
                        Children =
                        {
                            roomTypeLabel,
                            new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label()
                                    {
                                        // This icon label uses the same "Usericons" font as the
                                        // buttons and is centred beside the posted date.
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        TextColor = Color.White,
                                        FontSize = 14,
                                        FontFamily = "Usericons",
                                        Text = "\uDB80\uDD50",
                                    },
                                    postedLabel
                                }
                            },
                            new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label()
                                    {
                                        // This is the same glyph as the first info button, placed
                                        // before the address.
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        FontSize = 14,
                                        TextColor = Color.White,
                                        FontFamily = "Usericons",
                                        Text = "\uDB80\uDF4E",
                                    },
                                    addressLabel
                                }
                            },
                        }
                    },
                }
            };

            var dialTap = new TapGestureRecognizer();
            // The command path is resolved from mydatas rather than from the card, because the
            // card's own context is the listing item. The parameter binding then passes that item
            // to the command.
            dialTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DialingCommand", source: mydatas));
            dialTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var dialContent = new Grid()
            {
                Children =
                {
                    new Image()
                    {
                        BackgroundColor = Color.Transparent,
                        Source = new FontImageSource()
                        {
                            Size = 20,
                            Color = orangeColor,
                            FontFamily = "Usericons",
                            Glyph = "\uDB80\uDFF2",
                        }
                    }
                }
            };
            // The recognizer is attached to the inner grid, not the frame. Taps on the frame's
            // 5-unit padding ring therefore do not raise the command.
            dialContent.GestureRecognizers.Add(dialTap);

            // This 50 by 50 round button is pinned to the bottom-right, kept 10 from the right
            // edge and 40 from the bottom.
            var dialButton = new Frame()
            {
                HasShadow = false,
                BackgroundColor = whiteColor,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 10, 40),
                CornerRadius = 30,
                Padding = new Thickness(5),
                Content = dialContent,
            };

            // All five children share one grid cell, so their order sets the stacking. The rotator
            // is drawn first and stays at the back, and the dial button is added last so it sits
            // on top and receives taps over the image.
            var rootView = new SfCardView()
            {
                Content = new Grid()
                {
                    Children =
                    {
                        rotator,
                        priceBadge,
                        infoButtons,
                        details,
                        dialButton,
                    }
                }
            };

            return rootView;
        }


    }
}
