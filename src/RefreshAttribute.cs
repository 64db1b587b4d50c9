/*
 * Empty marker attribute; it carries no data, so any effect lies in code that looks for it.
 */
using System;


public class RefreshAttribute : Attribute
{
}
