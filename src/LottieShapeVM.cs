/*
 * Exposes a Lottie shape's media as a file URL for the view and, after data loads, announces the
 * new file and stops any animation this shape is playing.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using DalviTraModel;
using DalviTraTools;

namespace DalviTra
{
    public class LottieShapeVM : ShapeBaseVM
    {
        public string AnimationFile
        {
            get
            {
                if (!string.IsNullOrEmpty(Shape.media))
                {
                    var filePath = FileManager.GetPresentationPath(Shape.media);
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        return "file://" + filePath.Replace("\\", "/");
                    }
                    return filePath;
                }
                return "";
            }
        }

        private bool _isPlay;

        public bool IsPlay
        {
            get { return _isPlay; }
            set
            {
                _isPlay = value;
                RaisePropertyChanged("IsPlay");
            }
        }


        public override void OnDataLoaded()
        {
            base.OnDataLoaded();
            RaisePropertyChanged("AnimationFile");
            // Sends the bare shape id, which the view treats as a stop for whatever this shape is
            // playing.
            MessengerHelper.Send(PrepareEvents.StopAnimation, Shape.id);
        }
    }
}
