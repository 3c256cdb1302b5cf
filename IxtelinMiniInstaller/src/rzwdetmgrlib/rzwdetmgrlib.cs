namespace rzwdetmgrlib {
	using System;
	using System.Runtime.InteropServices;
	
	
	[TypeIdentifier("9d8f8e29-75c5-4a7d-8219-43eb93996eae", "rzwdetmgrlib.DETECTEVENTTYPE")]
	public enum DETECTEVENTTYPE {
		
		DETECTEVENT_RESERVED = 0,
		
		DETECTEVENT_CONNECT = 1,
		
		DETECTEVENT_DISCONNECT = 2,
		
		/// <summary>
		/// Upper bound sentinel; valid event flags lie below it.
		/// </summary>
		DETECTEVENT_LAST = 3,
	}
	
	/// <summary>
	/// The attached device an event is about: its product ID and its device path.
	/// </summary>
	public struct _DETECTEVENTDATATYPE_ {
		
		public int PID;
		
		[MarshalAs(UnmanagedType.BStr)]
		public string DevicePath;
	}
	
	
	/// <summary>
	/// Embedded COM interop type matched by GUID; method order defines the vtable, so reordering or
	/// inserting members breaks native calls.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeIdentifier()]
	[Guid("72E03252-B6E1-4E12-ABBF-3B99A930B754")]
	public interface _IDetectEvents {
		
		void OnDetectEvent(rzwdetmgrlib.DETECTEVENTTYPE Flag, rzwdetmgrlib._DETECTEVENTDATATYPE_ Data);
	}
}
