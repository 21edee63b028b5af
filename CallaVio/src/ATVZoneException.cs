/*
 * Exception the player controller throws when a required binding is missing.
 */
using System;

public class ATVZoneException : Exception
{
	public ATVZoneException (string _message) : base(_message){}
}
