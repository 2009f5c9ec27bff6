using System;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Interaction
{
  /// <summary>
  /// An email of the interaction server. Its addresses and subject are its user data (under
  /// the keys below, the addresses ';'-separated); its text is kept with it.
  /// </summary>
  [Serializable]
  public class EmailInteraction : OpenMediaInteraction, IEmailInteraction
  {
    public const string MAIL_FROM = "FromAddress";
    public const string MAIL_FROM_PERSONAL = "FromPersonal";
    public const string MAIL_TO = "To";
    public const string MAIL_CC = "Cc";
    public const string MAIL_BCC = "Bcc";
    public const string MAIL_REPLY_TO = "ReplyTo";
    public const string MAIL_BOX = "Mailbox";

    public EmailInteraction(IEnumerable<IDevice> devices) : base(devices) { }

    /// <summary>
    /// An e-mail the agent submitted (a new e-mail or a reply: a draft) is held by the agent until it is sent; placed in a
    /// workbin it has left the agent in the state its close waits for: a draft Queued, an inbound e-mail Stopped.
    /// </summary>
    protected override IDictionary<string, InteractionStateType> AcknowledgedStates { get { return IdType.Direction == Model.Protocol.MediaDirectionType.In ? InboundAcknowledged : EmailAcknowledged; } }
    private static readonly Dictionary<string, InteractionStateType> EmailAcknowledged = new Dictionary<string, InteractionStateType>(Acknowledged)
    {
      ["RequestSubmit"] = InteractionStateType.Held, ["RequestPlaceInWorkbin"] = InteractionStateType.Queued
    };
    private static readonly Dictionary<string, InteractionStateType> InboundAcknowledged = new Dictionary<string, InteractionStateType>(EmailAcknowledged)
    {
      ["RequestPlaceInWorkbin"] = InteractionStateType.Stopped
    };

    private string Get(string key) { return AttachedDataInformation[key] as string; }
    private void Set(string key, string value) { AttachedDataInformation[key] = value ?? ""; }
    private string[] GetList(string key)
    {
      var value = Get(key);
      return string.IsNullOrEmpty(value) ? null : value.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
    }
    private void SetList(string key, string[] value) { Set(key, value != null ? string.Join(";", value) : null); }

    public string From { get { return Get(MAIL_FROM); } set { Set(MAIL_FROM, value); } }
    public string FromPersonal { get { return Get(MAIL_FROM_PERSONAL); } set { Set(MAIL_FROM_PERSONAL, value); } }
    public string[] To { get { return GetList(MAIL_TO); } set { SetList(MAIL_TO, value); } }
    public string[] Cc { get { return GetList(MAIL_CC); } set { SetList(MAIL_CC, value); } }
    public string[] Bcc { get { return GetList(MAIL_BCC); } set { SetList(MAIL_BCC, value); } }
    public string ReplyTo { get { return Get(MAIL_REPLY_TO); } set { Set(MAIL_REPLY_TO, value); } }
    public string Mailbox { get { return Get(MAIL_BOX); } set { Set(MAIL_BOX, value); } }
    public string MessageText { get; set; }
    public string StructuredText { get; set; }
    public string StructuredTextMimeType { get; set; }
    public string MimeMessageType { get; set; }
    /// <summary>The contact server's reference of the email this one answers.</summary>
    public string ReferenceId { get; set; }
    public string Notepad { get { return Get("Notepad"); } set { Set("Notepad", value); } }

    /// <summary>The interaction's user data.</summary>
    public KeyValueCollection getInteractionAttributes() { return AttachedDataInformation; }
  }
}
