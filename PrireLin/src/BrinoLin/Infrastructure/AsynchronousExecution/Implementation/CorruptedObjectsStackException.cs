namespace BrinoLin.Infrastructure.AsynchronousExecution.Implementation
{
    using System;
    using System.Runtime.Serialization;

    using BrinoLin.Infrastructure.Exceptions;

    /// <summary>
    /// The exception that is thrown when an operation is accessing a
    /// stack of objects that is corrupted.
    /// </summary>
    /// <seealso cref="CoDIAException"/>
    [Serializable]
    public sealed class CorruptedObjectsStackException : CoDIAException
    {
        /// <summary>
        /// The exception message.
        /// </summary>
        private const string ExceptionMessage = "The objects stack is corrupted.";

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="CorruptedObjectsStackException"/> class.
        /// </summary>
        public CorruptedObjectsStackException()
            : base(ExceptionMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CorruptedObjectsStackException"/> class with a specified
        /// error message and a reference to the inner exception that is
        /// the root cause of this exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of 
        /// the current exception. If the <paramref name="innerException"/>
        /// parameter is not a null reference, the current exception is raised 
        /// in a catch block that handles the inner exception.</param>
        public CorruptedObjectsStackException(Exception innerException)
            : base(ExceptionMessage, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="CorruptedObjectsStackException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public CorruptedObjectsStackException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="CorruptedObjectsStackException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public CorruptedObjectsStackException(
            string message,
            Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="CorruptedObjectsStackException"/> class when deserializing
        /// the serialized instance.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Deserialization context.</param>
        private CorruptedObjectsStackException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
