/*
 * Plain pair of name and value strings; both are null when the struct is default-constructed.
 */
using System;

internal struct AuthCredentials
{
    public global::System.String Name;

    public string Value;
}
