/*
 * Implementers expose a Validated event with the standard EventHandler signature.
 */
using System;

namespace MelnoBex
{
    public interface INonHotModifiableCtrl
    {
        // validated
        event EventHandler Validated;
    }
}
