/*
 * Copies property values from a change-notifying source onto another object by reflection.
 * SetBinding subscribes to the PropertyBinding's UpdateTarget event. On each event, the property
 * named in the event args is read from the sender and written to the target property named by
 * path. TryGetValue ignores an event whose property the sender does not have, while SetValue
 * throws when the target property has no public setter.
 */
using System;
using System.ComponentModel;
using System.Reflection;


namespace GalvaVan.Common
{
    /// <summary>
    /// プロパティ連動操作クラス
    /// </summary>
    public static class PropertyBindingOperation
    {
        /// <summary>
        /// プロパティ連動を実施
        /// </summary>
        /// <param name="target">保存先</param>
        /// <param name="path">プロパティパス</param>
        /// <param name="binding">プロパティ</param>
        public static void SetBinding(object target, string path, PropertyBinding binding)
        {
            // All three arguments are required. A null target or binding, or a null or empty path,
            // throws before anything is subscribed.
            if (target == null
                || string.IsNullOrEmpty(path)
                || binding == null) throw new ArgumentException();

            // The handler captures target and path, so the binding holds the target for as long as
            // the handler stays attached.
            binding.UpdateTarget += (sender, e) =>
            {
                INotifyPropertyChanged _sender = sender as INotifyPropertyChanged;
                // Throws inside the event when the sender does not implement
                // INotifyPropertyChanged.
                if (_sender == null) throw new ArgumentException();

                object _updateValue = null;
                // The source and target names can differ: an event for Width copies sender.Width
                // into target.Thickness when path is Thickness.
                bool isGet = TryGetValue(_sender, e.PropertyName, out _updateValue);
                if (isGet)
                {
                    SetValue(target, path, _updateValue);
                }
            };
        }

        /// <summary>
        /// 対象となるインスタンスにダイナミックに値を設定する
        /// </summary>
        /// <param name="target">操作対象</param>
        /// <param name="value">設定したい値</param>
        private static void SetValue(this object target, string path, object value)
        {
            Type _type = target.GetType();
            // GetSetMethod() without arguments returns only a public setter. A read-only property
            // or a non-public setter gives null, and the line below throws.
            MethodInfo _setMethod = _type.GetProperty(path).GetSetMethod();
            if(_setMethod == null) throw new ArgumentException();

            _setMethod.Invoke(target, new object[] { value });
        }

        /// <summary>
        /// 指定されたプロパティの値を取得する
        /// </summary>
        /// <param name="source">操作対象</param>
        /// <param name="propertyName"> プロパティ名</param>
        /// <param name="value">取得したい値</param>
        /// <returns>取得可否</returns>
        private static bool TryGetValue(this INotifyPropertyChanged source, string propertyName, out object value)
        {
            value = null;

            Type _type = source.GetType();
            PropertyInfo _propertyInfo = _type.GetProperty(propertyName);

            // Returns false when the sender has no public property with that name, so the event
            // changes nothing.
            if (_propertyInfo == null) return false;
            value = _propertyInfo.GetValue(source, null);

            return true;
        }
    }

}
