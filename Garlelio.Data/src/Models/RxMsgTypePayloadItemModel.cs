/*
 * Holds one received message-type entry as ReactiveUI properties, where each setter calls
 * RaiseAndSetIfChanged and so raises a change notification only when the new value differs. The
 * constructor runs Map, so the same copy logic fills a new instance and later refreshes an
 * existing one, letting bound views update in place.
 */
using System;

using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Schema;

using ReactiveUI;

namespace Garlelio.Data.Models;

public class RxMsgTypePayloadItemModel : ReactiveObject
{
	private MsgTypes _msgTypes;

	private ushort _msgId;

	private string _name;

	private int _ticks;

	private int _interval;

	private bool _acknowledged;

	private DateTime _deviceSentTime;

	private DateTime _collectRxTime;

	public MsgTypes MsgTypes
	{
		get => _msgTypes;
		set => this.RaiseAndSetIfChanged(ref _msgTypes, value);
	}

	public ushort MsgId
	{
		get => _msgId;
		set => this.RaiseAndSetIfChanged(ref _msgId, value);
	}

	public string Name
	{
		get => _name;
		set => this.RaiseAndSetIfChanged(ref _name, value);
	}

	public int Ticks
	{
		get => _ticks;
		set => this.RaiseAndSetIfChanged(ref _ticks, value);
	}

	public int Interval
	{
		get => _interval;
		set => this.RaiseAndSetIfChanged(ref _interval, value);
	}

	public bool Acknowledged
	{
		get => _acknowledged;
		set => this.RaiseAndSetIfChanged(ref _acknowledged, value);
	}

	public DateTime DeviceSentTime
	{
		get => _deviceSentTime;
		set => this.RaiseAndSetIfChanged(ref _deviceSentTime, value);
	}

	public DateTime CollectRxTime
	{
		get => _collectRxTime;
		set => this.RaiseAndSetIfChanged(ref _collectRxTime, value);
	}

	public RxMsgTypePayloadItemModel(RxMsgTypePayloadItemSchema schema)
	{
		Map(schema);
	}

	/// <summary>
	/// Copies all eight schema values and raises notifications only for those that changed. A null
	/// schema throws NullReferenceException on the first read, before any property is touched.
	/// </summary>
	public void Map(RxMsgTypePayloadItemSchema schema)
	{
		MsgTypes = schema.MsgType;
		MsgId = schema.MsgID;
		Name = schema.Name;
		Ticks = schema.Ticks;
		Interval = schema.Interval;
		Acknowledged = schema.Acknowledged;
		DeviceSentTime = schema.DeviceSentTime;
		CollectRxTime = schema.CollectRxTime;
	}
}
