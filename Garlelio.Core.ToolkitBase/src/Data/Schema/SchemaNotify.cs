/*
 * Base class for the schema types. SetField stores a property value and, only when it changed,
 * raises PropertyChanged and then the optional ReactiveUI callback with the caller's property
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class SchemaNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T target, T source, [CallerMemberName] string propertyName = "")
        {
            // Equal values return false with no notification, so repeated writes of the same value
            // stay silent.
            if (EqualityComparer<T>.Default.Equals(target, source)) { return false; }
            target = source;
            OnPropertyChanged(propertyName);
            ReactiveUI?.Invoke(propertyName);
            return true;
        }

        public Action<string>? ReactiveUI { get; set; }
    }
}
