/*
 * Lets an implementer report, as a Type, the base class it is registered under.
 */
using System;

public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}
