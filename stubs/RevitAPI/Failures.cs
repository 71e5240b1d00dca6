// Stand-in for Revit's transactions and failure handling (Autodesk.Revit.DB.Transaction,
// FailureHandlingOptions, IFailuresPreprocessor, FailuresAccessor, FailureMessageAccessor,
// FailureMessage, FailureDefinition(Id), BuiltInFailures). A transaction keeps an undo list of the
// document changes made while it is open; RollBack runs it backwards. Failures posted during the
// transaction go through its preprocessor at Commit: ProceedWithRollBack rolls back; Continue
// dismisses warnings and tries the default resolution on each error. The stand-in cannot remove
// the cause of an error, so an error comes back in the next round with one more attempted
// resolution, until the preprocessor rolls back or MaxFailureRounds is reached (then the
// transaction rolls back, as Revit does with failures it cannot resolve).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Uninitialized = 0,
        Started = 1,
        RolledBack = 2,
        Committed = 3
    }

    public enum FailureProcessingResult
    {
        Continue,
        ProceedWithRollBack
    }

    public enum FailureSeverity
    {
        None = 0,
        Warning = 1,
        Error = 2
    }

    public enum FailureResolutionType
    {
        Default = 0
    }

    /// <summary>
    /// Looks at a transaction's failures before Revit handles them.
    /// </summary>
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    /// <summary>
    /// The id of a kind of failure; ids compare by their Guid.
    /// </summary>
    public partial class FailureDefinitionId : IEquatable<FailureDefinitionId>
    {
        public FailureDefinitionId(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public bool Equals(FailureDefinitionId other)
        {
            return !(other is null) && other.Guid == Guid;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FailureDefinitionId);
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }

        public static bool operator ==(FailureDefinitionId a, FailureDefinitionId b)
        {
            return a is null ? b is null : a.Equals(b);
        }

        public static bool operator !=(FailureDefinitionId a, FailureDefinitionId b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// The registered kinds of failure: severity and text per id.
    /// </summary>
    public partial class FailureDefinition
    {
        private static readonly Dictionary<FailureDefinitionId, FailureDefinition> Registry =
            new Dictionary<FailureDefinitionId, FailureDefinition>();

        private FailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            Id = id;
            Severity = severity;
        }

        internal FailureDefinitionId Id { get; }

        internal FailureSeverity Severity { get; }

        public static FailureDefinition CreateFailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            lock (Registry)
            {
                if (Registry.ContainsKey(id))
                {
                    throw new ArgumentException("A failure definition with this id is already registered.", nameof(id));
                }
                var definition = new FailureDefinition(id, severity, messageString);
                Registry.Add(id, definition);
                return definition;
            }
        }

        internal static FailureDefinition Find(FailureDefinitionId id)
        {
            lock (Registry)
            {
                return Registry.TryGetValue(id, out var definition) ? definition : null;
            }
        }
    }

    /// <summary>
    /// Failures that Revit itself defines.
    /// </summary>
    public static partial class BuiltInFailures
    {
        public static partial class FamilyFailures
        {
            static FamilyFailures()
            {
                FailureDefinition.CreateFailureDefinition(CannotMakeTypeCB, FailureSeverity.Error, "Can't make type.");
            }

            /// <summary>
            /// A family type could not be made (for example on loading or replacing a type).
            /// </summary>
            public static FailureDefinitionId CannotMakeTypeCB { get; } =
                new FailureDefinitionId(new Guid("6f1c2a74-3d1e-4f0b-9a52-0c8e7d4b1a01"));
        }
    }

    /// <summary>
    /// A failure to post to a document.
    /// </summary>
    public partial class FailureMessage
    {
        private readonly FailureDefinitionId _id;

        public FailureMessage(FailureDefinitionId id)
        {
            _id = id ?? throw new ArgumentNullException(nameof(id));
        }

        public FailureDefinitionId GetFailureDefinitionId()
        {
            return _id;
        }
    }

    /// <summary>
    /// One posted failure as a preprocessor sees it.
    /// </summary>
    public partial class FailureMessageAccessor
    {
        private readonly FailureDefinition _definition;

        internal FailureMessageAccessor(FailureDefinition definition)
        {
            _definition = definition;
        }

        internal List<FailureResolutionType> AttemptedResolutions { get; } = new List<FailureResolutionType>();

        public FailureDefinitionId GetFailureDefinitionId()
        {
            return _definition.Id;
        }

        public FailureSeverity GetSeverity()
        {
            return _definition.Severity;
        }
    }

    /// <summary>
    /// The failures of a transaction that is being committed.
    /// </summary>
    public partial class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> _failures;

        internal FailuresAccessor(List<FailureMessageAccessor> failures)
        {
            _failures = failures;
        }

        public IList<FailureMessageAccessor> GetFailureMessages()
        {
            return _failures.ToList();
        }

        /// <summary>
        /// The resolutions already tried on the failure in earlier rounds.
        /// </summary>
        public IList<FailureResolutionType> GetAttemptedResolutionTypes(FailureMessageAccessor failure)
        {
            return failure.AttemptedResolutions.ToList();
        }
    }

    /// <summary>
    /// How a transaction's failures are handled.
    /// </summary>
    public partial class FailureHandlingOptions
    {
        private IFailuresPreprocessor _preprocessor;

        internal FailureHandlingOptions()
        {
        }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            _preprocessor = preprocessor;
            return this;
        }

        public IFailuresPreprocessor GetFailuresPreprocessor()
        {
            return _preprocessor;
        }
    }

    /// <summary>
    /// A named set of changes to a document that commits or rolls back as one.
    /// </summary>
    public partial class Transaction : IDisposable
    {
        /// <summary>
        /// Stand-in: after this many rounds with an unresolved error the transaction rolls back.
        /// </summary>
        public const int MaxFailureRounds = 10;

        private readonly Document _document;
        private readonly List<Action> _undo = new List<Action>();
        private readonly List<FailureMessageAccessor> _failures = new List<FailureMessageAccessor>();
        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private string _name;

        public Transaction(Document document) : this(document, null)
        {
        }

        public Transaction(Document document, string name)
        {
            _document = document ?? throw new ArgumentNullException(nameof(document));
            _name = name;
        }

        public string GetName()
        {
            return _name;
        }

        public FailureHandlingOptions GetFailureHandlingOptions()
        {
            return _failureHandlingOptions;
        }

        public void SetFailureHandlingOptions(FailureHandlingOptions options)
        {
            _failureHandlingOptions = options ?? throw new ArgumentNullException(nameof(options));
        }

        public TransactionStatus Start(string name)
        {
            _name = name;
            return Start();
        }

        /// <summary>
        /// Opens the transaction; a document has at most one open transaction.
        /// </summary>
        public TransactionStatus Start()
        {
            if (string.IsNullOrEmpty(_name))
            {
                throw new InvalidOperationException("The transaction has no name.");
            }
            if (_status != TransactionStatus.Uninitialized || _document.OpenTransaction != null)
            {
                throw new InvalidOperationException("The transaction cannot be started.");
            }
            _document.OpenTransaction = this;
            _status = TransactionStatus.Started;
            return _status;
        }

        /// <summary>
        /// Runs the posted failures through the preprocessor (see the top of this file), then
        /// keeps the changes or rolls them back.
        /// </summary>
        public TransactionStatus Commit()
        {
            CheckStarted();
            for (int round = 0; _failures.Count > 0; round++)
            {
                var preprocessor = _failureHandlingOptions.GetFailuresPreprocessor();
                var result = preprocessor?.PreprocessFailures(new FailuresAccessor(_failures))
                    ?? FailureProcessingResult.Continue;
                if (result == FailureProcessingResult.ProceedWithRollBack || round + 1 >= MaxFailureRounds)
                {
                    return RollBack();
                }
                _failures.RemoveAll(f => f.GetSeverity() == FailureSeverity.Warning);
                foreach (var error in _failures)
                {
                    error.AttemptedResolutions.Add(FailureResolutionType.Default);
                }
            }
            _undo.Clear();
            return End(TransactionStatus.Committed);
        }

        public TransactionStatus RollBack()
        {
            CheckStarted();
            for (int i = _undo.Count - 1; i >= 0; i--)
            {
                _undo[i]();
            }
            _undo.Clear();
            return End(TransactionStatus.RolledBack);
        }

        /// <summary>
        /// An open transaction rolls back when disposed.
        /// </summary>
        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
            {
                RollBack();
            }
        }

        internal void AddUndo(Action undo)
        {
            _undo.Add(undo);
        }

        internal void AddFailure(FailureMessageAccessor failure)
        {
            _failures.Add(failure);
        }

        private void CheckStarted()
        {
            if (_status != TransactionStatus.Started)
            {
                throw new InvalidOperationException("The transaction has not been started or has already ended.");
            }
        }

        private TransactionStatus End(TransactionStatus status)
        {
            _failures.Clear();
            _document.OpenTransaction = null;
            _status = status;
            return status;
        }
    }

    public partial class Document
    {
        internal Transaction OpenTransaction { get; set; }

        /// <summary>
        /// True while a transaction is open on the document.
        /// </summary>
        public bool IsModifiable => OpenTransaction != null;

        /// <summary>
        /// Stand-in: records how to undo a change made while a transaction is open; a change made
        /// outside a transaction is kept as is.
        /// </summary>
        internal void AddUndo(Action undo)
        {
            OpenTransaction?.AddUndo(undo);
        }

        /// <summary>
        /// Posts a failure to the open transaction; it is handled when the transaction commits.
        /// </summary>
        public void PostFailure(FailureMessage message)
        {
            if (OpenTransaction == null)
            {
                throw new InvalidOperationException("Failures can only be posted inside a transaction.");
            }
            var definition = FailureDefinition.Find(message.GetFailureDefinitionId())
                ?? throw new ArgumentException("The failure definition is not registered.", nameof(message));
            OpenTransaction.AddFailure(new FailureMessageAccessor(definition));
        }
    }
}
