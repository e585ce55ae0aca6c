/*
 * Declares a delegate type for handlers taking a sender object and EventArgs.
 */
using System;

public delegate void DelegateObjectWithEventArgs(object sender, EventArgs e);
