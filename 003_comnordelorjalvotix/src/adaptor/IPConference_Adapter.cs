/*
 * Declares a callback type that receives a conference as an untyped object.
 */
namespace com.nordelor.jalvotix.adaptor
{
	using System;

	public delegate void ConferenceAlertHandler(Object conference);
}
