/*
 * Defines the exceptions for contract violations. There are four concrete kinds, for
 * preconditions, postconditions, assertions and invariants, and all of them derive from
 * DesignByContractException, which derives from System.ApplicationException. Each kind has the
 * same three constructors, and each constructor passes the message and inner exception straight to
 * the base, so the kinds differ only by type. Catching DesignByContractException handles all four
 * kinds. Nothing here throws; callers decide where to raise them.
 */
using System;

namespace DesignByContract
{
    /// <summary>
    /// PreconditionException is used to raise exceptions in a Design by Contract sense. When used
    /// with the DebugExceptions class (which can be enabled or disabled) you can implement DbC easily.
    /// 
    /// You should not swallow or catch this exception as it represent a design issue. Do NOT call
    /// the code again after this exception is thrown without fixing the fault as it is likely
    /// that unknown types of damage have occurred.
    /// </summary>
    ///
    /// <remarks>
    /// A simple example:
    /// 
    /// public void SomeMethod(String str)
    /// {
    ///     Debug.Assert(str != null); // stop in debugger
    /// 
    ///     // alternatively if you want the exception to occur during release builds:
    ///     if (str == null)
    ///         throw new PreconditionException("str is not allowed to be null.");
    /// }
    /// </remarks>
    public class PreconditionException : DesignByContractException {
        /// <summary>
        /// With no message, the text falls back to the default message that System.Exception
        /// supplies.
        /// </summary>
        public PreconditionException() {}
        /// <summary>
        /// The message should name the broken condition, because it is the only detail the
        /// exception carries.
        /// </summary>
        public PreconditionException(String msg) : base(msg) {}
        /// <summary>
        /// The inner exception keeps the original cause attached when a lower-level failure is
        /// rethrown as a contract violation.
        /// </summary>
        public PreconditionException(String msg, Exception innerException) : base(msg, innerException) {}
    }

    /// <summary>
    /// PostconditionException is used to raise exceptions in a Design by Contract sense. When used
    /// with the DebugExceptions class (which can be enabled or disabled) you can implement DbC easily.
    /// 
    /// You should not swallow or catch this exception as it represent a design issue. Do NOT call
    /// the code again after this exception is thrown without fixing the fault as it is likely
    /// that unknown types of damage have occurred.
    /// </summary>
    ///
    /// <remarks>
    /// A simple example:
    /// 
    /// public void SomeMethod(String str)
    /// {
    ///     Debug.Assert(str != null); // stop in debugger
    /// 
    ///     // alternatively if you want the exception to occur during release builds:
    ///     if (str == null)
    ///         throw new PreconditionException("str is not allowed to be null.");
    /// }
    /// </remarks>
    public class PostconditionException : DesignByContractException {
        /// <summary>
        /// This has the same shape as the precondition kind, so a handler can tell the two apart
        /// only by type.
        /// </summary>
        public PostconditionException() {}
        public PostconditionException(String msg) : base(msg) {}
        /// <summary>
        /// As with the other kinds, the inner exception is passed through unchanged to the base
        /// chain.
        /// </summary>
        public PostconditionException(String msg, Exception innerException) : base(msg, innerException) {}
    }

    /// <summary>
    /// AssertionException is used to raise exceptions in a Design by Contract sense. When used
    /// with the DebugExceptions class (which can be enabled or disabled) you can implement DbC easily.
    /// 
    /// You should not swallow or catch this exception as it represent a design issue. Do NOT call
    /// the code again after this exception is thrown without fixing the fault as it is likely
    /// that unknown types of damage have occurred.
    /// </summary>
    ///
    /// <remarks>
    /// A simple example:
    /// 
    /// public void SomeMethod(String str)
    /// {
    ///     Debug.Assert(str != null); // stop in debugger
    /// 
    ///     // alternatively if you want the exception to occur during release builds:
    ///     if (str == null)
    ///         throw new PreconditionException("str is not allowed to be null.");
    /// }
    /// </remarks>
    public class AssertionException : DesignByContractException {
        /// <summary>
        /// Separate from the pre- and postcondition kinds, so that a check in the middle of a
        /// method can be caught or filtered on its own.
        /// </summary>
        public AssertionException() {}
        public AssertionException(String msg) : base(msg) {}
        public AssertionException(String msg, Exception innerException) : base(msg, innerException) {}
    }

    /// <summary>
    /// InvariantException is used to raise exceptions in a Design by Contract sense. When used
    /// with the DebugExceptions class (which can be enabled or disabled) you can implement DbC easily.
    /// 
    /// You should not swallow or catch this exception as it represent a design issue. Do NOT call
    /// the code again after this exception is thrown without fixing the fault as it is likely
    /// that unknown types of damage have occurred.
    /// </summary>
    ///
    /// <remarks>
    /// A simple example:
    /// 
    /// public void SomeMethod(String str)
    /// {
    ///     Debug.Assert(str != null); // stop in debugger
    /// 
    ///     // alternatively if you want the exception to occur during release builds:
    ///     if (str == null)
    ///         throw new PreconditionException("str is not allowed to be null.");
    /// }
    /// </remarks>
    public class InvariantException : DesignByContractException {
        /// <summary>
        /// A distinct type for failed object-state checks; it carries no extra data beyond the
        /// message and inner exception.
        /// </summary>
        public InvariantException() {}
        public InvariantException(String msg) : base(msg) {}
        public InvariantException(String msg, Exception innerException) : base(msg, innerException) {}
    }

    /// <summary>
    /// DesignByContractException is used to raise exceptions in a Design by Contract sense. When
    /// used with the DebugExceptions class (which can be enabled or disabled) you can implement DbC easily.
    /// 
    /// You should not swallow or catch this exception as it represent a design issue. Do NOT call
    /// the code again after this exception is thrown without fixing the fault as it is likely
    /// that unknown types of damage have occurred.
    /// </summary>
    public class DesignByContractException : System.ApplicationException {
        /// <summary>
        /// All constructors are protected, so the base cannot be created directly and can only be
        /// constructed through one of the four concrete kinds.
        /// </summary>
        protected DesignByContractException() {}
        protected DesignByContractException(String msg) : base(msg) {}
        /// <summary>
        /// Every concrete kind forwards through this constructor, so the inner exception ends up in
        /// the standard Exception.InnerException.
        /// </summary>
        protected DesignByContractException(String msg, Exception innerException) : base(msg, innerException) {}
    }
}
