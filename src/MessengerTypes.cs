/// <summary>
/// Callback delegate with no parameters.
/// </summary>
public delegate void Callback();

/// <summary>
/// Callback delegate with one parameter.  You determine the Type.
/// </summary>
public delegate void Callback<T>(T arg1);

/// <summary>
/// Callback delegate with two parameters.  You determine the Type of both parameters.
/// </summary>
public delegate void Callback<T, U>(T arg1, U arg2);

/// <summary>
/// Callback delegate with three parameters.  You determine the Type of all parameters.
/// </summary>
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Whether listeners are required when broadcasting a message.
/// </summary>
public enum MessengerMode {
    /// <summary>
    /// This is value 0, so an unset MessengerMode field means listeners are not required.
    /// </summary>
    DONT_REQUIRE_LISTENER = 0,
    REQUIRE_LISTENER = 1
}
