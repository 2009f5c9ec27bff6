using System;

namespace Torravan.Enterprise.Exceptions
{
  /// <summary>
  /// A fault of the enterprise layer; the code tells the kind of fault in the message.
  /// </summary>
  [Serializable]
  public class EnterpriseException : Exception
  {
    public EnterpriseException(string message) : base(message) { }
    public EnterpriseException(int errorCode, string message, Exception innerException = null) : base("[" + errorCode + "] " + message, innerException) { }
  }
}

namespace Torravan.Enterprise.Exceptions.Broker
{
  /// <summary>A broker refused a subscription.</summary>
  [Serializable]
  public class BrokerException : EnterpriseException
  {
    public BrokerException(string message) : base(message) { }
  }
}

namespace Torravan.Enterprise.Exceptions.Channel
{
  /// <summary>A channel could not be made, found or used.</summary>
  [Serializable]
  public class ChannelException : EnterpriseException
  {
    public ChannelException(string message) : base(message) { }
    public ChannelException(int errorCode, string message, Exception innerException = null) : base(errorCode, message, innerException) { ErrorCode = errorCode; }
    public ChannelException(ChannelErrorCode errorCode, string message) : base(errorCode.ToString() + ": " + message) { }

    /// <summary>The code given when thrown (0 when none was given).</summary>
    public int ErrorCode { get; private set; }
  }

  /// <summary>
  /// Codes of a channel's connection faults, beside the codes the channel service throws
  /// (2 channel not defined, 3 already existing, 4 invalid timeout, 7 invalid configuration).
  /// </summary>
  public enum ChannelExceptionType
  {
    UnknownHost = 1,
    ConnectionIsNotOpen = 5,
    ConnectionIsNotOpened = 6,
    OperationTimeout = 8,
    ErrorHeaderFormat = 9
  }

  /// <summary>Why a channel refused a request.</summary>
  public enum ChannelErrorCode
  {
    ProtocolUnavailable
  }
}

namespace Torravan.Enterprise.Exceptions.Protocol
{
  using Torravan.Enterprise.Model.ComponentModel;

  /// <summary>A protocol request that could not be made.</summary>
  [Serializable]
  public class ProtocolException : EnterpriseException
  {
    public ProtocolException(string message) : base(message) { }
    public ProtocolException(ExceptionType type, string message) : base(type.ToString() + ": " + message) { }
  }
}

namespace Torravan.Enterprise.Model.ComponentModel
{
  /// <summary>The kind of a fault of the enterprise layer.</summary>
  public enum ExceptionType
  {
    INVALID_INVOCATION
  }
}

namespace Torravan.Enterprise.Exceptions.Strategy
{
  /// <summary>Why a strategy was refused.</summary>
  public enum StrategyErrorType
  {
    NotFilterKind = 1,
    WrongStrategyType = 1,
    InvalidParameter = 2
  }

  /// <summary>A strategy that cannot be used where it was given.</summary>
  [Serializable]
  public class StrategyException : EnterpriseException
  {
    public StrategyException(string strategyName, int errorCode, string message) : base(errorCode, message) { }
    public StrategyException(string strategyName, StrategyErrorType errorType, string message) : this(strategyName, (int)errorType, message) { }
    public StrategyException(string strategyName, ErrorType errorType, string message) : this(strategyName, (int)errorType, message) { }
  }
}

namespace Torravan.Enterprise.Exceptions
{
  /// <summary>Why an operation of the enterprise layer was refused.</summary>
  public enum ErrorType
  {
    FilterStrategyTypeMismatch = 1,
    IllegalState = 2
  }
}
