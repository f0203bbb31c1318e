// Stand-in for the editor's view-model base and messenger in DalviTra: messages are handed on to
// MvvmLight's Messenger.Default, with the event as the token.
using System;
using DalviTraModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace DalviTra
{
    public enum PrepareEvents
    {
        PlayAnimation,
        StopAnimation
    }

    public class MsgBase
    {
        public object data { get; set; }

        public object tag { get; set; }

        public Action<object> callBack { get; set; }
    }

    public static class MessengerHelper
    {
        public static void Register(object recipient, PrepareEvents token, Action<MsgBase> action)
        {
            Messenger.Default.Register(recipient, token, action);
        }

        public static void Send(PrepareEvents token, object data)
        {
            Messenger.Default.Send(new MsgBase() { data = data }, token);
        }
    }

    public interface IShapeBaseVM
    {
        ShapeType ShapeType { get; }

        Shape Shape { get; set; }

        void OnDataLoaded();
    }

    public class ShapeBaseVM : ViewModelBase, IShapeBaseVM
    {
        private Shape _shape;

        public Shape Shape
        {
            get { return _shape; }
            set
            {
                _shape = value;
                RaisePropertyChanged("Shape");
            }
        }

        public ShapeType ShapeType
        {
            get { return Shape.type; }
        }

        public virtual void OnDataLoaded()
        {
        }
    }
}
