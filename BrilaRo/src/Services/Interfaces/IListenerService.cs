/*
 * Holds one settable callback for a received back request; ViewModelBase assigns it.
 */
using System;

namespace BrilaRo.Services.Interfaces;

public interface IListenerService
{
    Action DoWhenReceivedRequestBack { get; set; }
}
