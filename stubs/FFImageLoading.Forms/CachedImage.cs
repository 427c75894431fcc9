// Stand-in for FFImageLoading.Forms' CachedImage: an image view with cache settings. Nothing is
// fetched in the background here, so IsLoading (Image's own) stays false.
using System;
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All,
        Memory,
        Disk
    }
}

namespace FFImageLoading.Work
{
    public enum LoadingPriority
    {
        Normal,
        High,
        Highest
    }

    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// This transformation is empty and nothing here applies transformations, so images stay
    /// uncropped. FFImageLoading's CircleTransformation crops them to a circle.
    /// </summary>
    public class CircleTransformation : ITransformation
    {
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>
        /// These settings are only stored. Nothing here caches or downsamples, unlike
        /// FFImageLoading, which applies them when it loads the source.
        /// </summary>
        public static readonly BindableProperty CacheTypeProperty =
            BindableProperty.Create(nameof(CacheType), typeof(CacheType), typeof(CachedImage), CacheType.All);

        public static readonly BindableProperty LoadingPriorityProperty =
            BindableProperty.Create(nameof(LoadingPriority), typeof(LoadingPriority), typeof(CachedImage), LoadingPriority.Normal);

        public static readonly BindableProperty CacheDurationProperty =
            BindableProperty.Create(nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage), null);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty TransformationsProperty =
            BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage), null,
                defaultValueCreator: b => new List<ITransformation>());

        public CacheType CacheType
        {
            get { return (CacheType)GetValue(CacheTypeProperty); }
            set { SetValue(CacheTypeProperty, value); }
        }

        public LoadingPriority LoadingPriority
        {
            get { return (LoadingPriority)GetValue(LoadingPriorityProperty); }
            set { SetValue(LoadingPriorityProperty, value); }
        }

        public TimeSpan? CacheDuration
        {
            get { return (TimeSpan?)GetValue(CacheDurationProperty); }
            set { SetValue(CacheDurationProperty, value); }
        }

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        public List<ITransformation> Transformations
        {
            get { return (List<ITransformation>)GetValue(TransformationsProperty); }
            set { SetValue(TransformationsProperty, value); }
        }
    }
}
