/*
 * Copies fields of an outbound record into a key-value collection used as event user data. System
 * fields and custom fields are added only under keys the collection does not already have, and
 * nested collections and null values are skipped. FillUpCustomerIdVsHandle adds one identifying
 * key, either the customer ID or the record handle.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Enterprise.Services
{
  public class OutboundServiceHelper
  {
    internal const string GSW_CUSTOMER_ID = "GSW_CUSTOMER_ID";
    internal const string GSW_RECORD_HANDLE = "GSW_RECORD_HANDLE";

    /// <summary>
    /// Existing keys in data win over system fields, GSW_USER_EVENT is never copied, and nested
    /// collections and null values are skipped. The record must be an OutboundRecord or the cast
    /// throws.
    /// </summary>
    internal static void FillUpUserData(IRecord record, KeyValueCollection data)
    {
      var systemFields = ((OutboundRecord)record).SystemFields;
      if (systemFields != null)
      {
        foreach (var fieldname in systemFields.Keys)
        {
          if (!(systemFields[fieldname] is Torravan.Platform.Commons.Collections.KeyValueCollection))
          {
            if (!(data.ContainsKey(fieldname)))
            {
              // Check that it is  not a filtered event
              if (NotInFilteredKey(fieldname))
              {
                if (systemFields[fieldname] != null)
                {
                  data.Add(fieldname, systemFields[fieldname]);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Writes GSW_CUSTOMER_ID when the custom field holds a non-empty string, and otherwise writes
    /// GSW_RECORD_HANDLE. For example, a customer ID of "" falls through to the handle. The indexer
    /// overwrites any value already under that key.
    /// </summary>
    internal static void FillUpCustomerIdVsHandle(IRecord record, KeyValueCollection data, ILogger logger)
    {
      if (data == null)
        return;

      if (record == null)
        return;

      var customFields = record.CustomFields;
      if (customFields != null)
      {
        if (customFields.ContainsKey(GSW_CUSTOMER_ID))
        {
          var customerID = customFields[GSW_CUSTOMER_ID] as string;
          if (!string.IsNullOrEmpty(customerID))
          {
            if (logger != null)
              logger.DebugFormat("FillUpCustomerIdVsHandle, Fill up {0} for the Handle {1}", GSW_CUSTOMER_ID, record.RecordHandle);
            data[GSW_CUSTOMER_ID] = customerID;
            return;
          }
        }
      }
      if (logger != null)
        logger.DebugFormat("FillUpCustomerIdVsHandle, Fill up {0} for the Handle {1}", GSW_RECORD_HANDLE, record.RecordHandle);
      data[GSW_RECORD_HANDLE] = record.RecordHandle;
    }

    /// <summary>
    /// Returns false for a null key and for GSW_USER_EVENT, and true for every other key.
    /// </summary>
    private static bool NotInFilteredKey(string key)
    {
      if (key != null)
      {
        // Filtered key, do not put in attached data dictionary
        if (key.CompareTo("GSW_USER_EVENT") == 0)
        {
          return false;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Custom fields declared as float, double or Int64 are added as strings through
    /// Convert.ToString, and other values are added unchanged. Keys already in psEventContent are
    /// kept, and a null value is logged as a warning instead of being added.
    /// </summary>
    internal static void FilterOutCustomFieldsTypes(IRecord dataRecord, IDictionary<string, IOutboundField> customFields, KeyValueCollection psEventContent, ILogger logger)
    {
      if (dataRecord != null)
      {
        var recordCustomFields = dataRecord.CustomFields;
        if (recordCustomFields != null)
        {
          foreach (var fieldname in recordCustomFields.Keys)
          {
            if (!(recordCustomFields[fieldname] is Torravan.Platform.Commons.Collections.KeyValueCollection))
            {
              if (!(psEventContent.ContainsKey(fieldname)))
              {
                if (recordCustomFields[fieldname] != null)
                {
                  if (customFields != null && (customFields.ContainsKey(fieldname) &&
                      (customFields[fieldname].CustomType == typeof(float)
                       || customFields[fieldname].CustomType == typeof(float)
                       || customFields[fieldname].CustomType == typeof(double)
                       || customFields[fieldname].CustomType == typeof(Int64))))
                  {
                    psEventContent.Add(fieldname, Convert.ToString(recordCustomFields[fieldname]));
                  }
                  else
                  {
                    psEventContent.Add(fieldname, recordCustomFields[fieldname]);
                  }
                }
                else
                {
                  if (logger != null)
                    logger.Warn(
                      "Record [Handle] " + dataRecord.RecordHandle
                      + " UserData [Key] " + fieldname + " does contain a null value. PSDK pitfall ?");
                }
              }
            }
          }
        }
      }
    }
  }
}
