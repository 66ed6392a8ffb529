/*
 * Defines an exception that carries no message or data of its own, so it signals a condition only
 * through its type.
 */
using System;
namespace com.renrador.alvaDex {
  class ExpressRestrictionException : Exception {
    public ExpressRestrictionException() {
    }
  }
}
