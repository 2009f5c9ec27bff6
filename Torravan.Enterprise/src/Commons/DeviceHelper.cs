/*
 * Flattens device hierarchies into arrays and reads a string attribute from a device; a device
 * with a non-empty Group dictionary counts as a group of member devices. Both GetGroupOfDevices
 * overloads and GetAllDevices recurse through nested groups and differ in whether group devices
 * are kept, while GetGroupOfVirtualDevices stops at the lowest groups. Null input yields null, and
 * null dictionary values are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Model.Device;

namespace Torravan.Enterprise.Commons
{
	public static class DeviceHelper
	{
		/// <summary>
		/// Returns null when device or key is null, or when the entry or its Value is null;
		/// otherwise the Value is cast to string, so a non-string Value throws.
		/// </summary>
		public static string GetAttributeKey(IDevice device, string section, string key)
		{
			string result = null;
			if (device != null && key != null)
			{
				if (device.Attributes[section][key] != null)
				{
					if (device.Attributes[section][key].Value != null)
						result = (string)device.Attributes[section][key].Value;
				}
			}
			return result;
		}

		/// <summary>
		/// A device without members comes back as a one-element array holding itself, and a group
		/// is replaced by its leaf members.
		/// </summary>
		public static IDevice[] GetGroupOfDevices(IDevice device)
		{
			if (device != null)
			{
				if (device.Group != null && device.Group.Count > 0)
				{
					return GetGroupOfDevices(device.Group);
				}
				else
				{
					return new IDevice[]
								{
									device
								};
				}
			}
			else
				return null;
		}

		/// <summary>
		/// Only leaves are returned and group devices are dropped, so A{B, C{D}} gives [B, D]. The
		/// loop runs over the array filled by CopyTo rather than over the dictionary itself.
		/// </summary>
		public static IDevice[] GetGroupOfDevices(IDictionary<string, IDevice> devices)
		{
			if (devices != null)
			{
				List<IDevice> result = new List<IDevice>();
				if (devices.Count > 0)
				{
					KeyValuePair<string, IDevice>[] arrDevices = new KeyValuePair<string, IDevice>[devices.Count];
					devices.CopyTo(arrDevices, 0);
					foreach (KeyValuePair<string, IDevice> xKeyValuePair in arrDevices)
					{
						if (xKeyValuePair.Value != null)
						{
							if (xKeyValuePair.Value.Group != null && xKeyValuePair.Value.Group.Count > 0)
							{
								IDevice[] _states = GetGroupOfDevices(xKeyValuePair.Value.Group);
								if (_states != null)
								{
									result.AddRange(_states);
								}
							}
							else
							{
								result.Add(xKeyValuePair.Value);
							}
						}
					}
					arrDevices = null;
				}
				return result.ToArray();
			}
			else
				return null;
		}

		/// <summary>
		/// Works like GetGroupOfDevices, but each top-level group is added after its leaves: A{B,
		/// C{D}} gives [B, D, A], and the nested group C is not included.
		/// </summary>
		public static IDevice[] GetAllDevices(IDictionary<string, IDevice> devices)
		{
			if (devices != null)
			{
				List<IDevice> result = new List<IDevice>();
				foreach (KeyValuePair<string, IDevice> xKeyValuePair in devices)
				{
					if (xKeyValuePair.Value != null)
					{
						if (xKeyValuePair.Value.Group != null && xKeyValuePair.Value.Group.Count > 0)
						{
							IDevice[] _states = GetGroupOfDevices(xKeyValuePair.Value.Group);
							if (_states != null)
							{
								result.AddRange(_states);
							}
							result.Add(xKeyValuePair.Value);
						}
						else
						{
							result.Add(xKeyValuePair.Value);
						}
					}
				}
				return result.ToArray();
			}
			else
				return null;
		}

		/// <summary>
		/// Keeps groups whose members are all leaves and recurses into the others. A{B, C{D}} gives
		/// [B, C]: A has the group member C, so it is expanded, then B is a leaf and all of C's
		/// members are leaves.
		/// </summary>
		public static IDevice[] GetGroupOfVirtualDevices(IDictionary<string, IDevice> devices)
		{
			List<IDevice> result = new List<IDevice>();
			if (devices != null)
			{
				if (devices.Count > 0)
				{
					KeyValuePair<string, IDevice>[] arrDevices = new KeyValuePair<string, IDevice>[devices.Count];
					devices.CopyTo(arrDevices, 0);
					foreach (KeyValuePair<string, IDevice> xKeyValuePair in arrDevices)
					{
						if (xKeyValuePair.Value != null)
						{
							if (xKeyValuePair.Value.Group != null && xKeyValuePair.Value.Group.Count > 0)
							{
								KeyValuePair<string, IDevice>[] arrGroup = xKeyValuePair.Value.Group.ToArray();
								// A member counts as a leaf when its Group is null or empty;
								// a null member Value is skipped, as elsewhere.
								bool flagIsLast = arrGroup.All(p => p.Value == null || p.Value.Group == null || p.Value.Group.Count == 0);
								if (flagIsLast)
								{
									result.Add(xKeyValuePair.Value);
								}
								else
								{
									IDevice[] _states = GetGroupOfVirtualDevices(xKeyValuePair.Value.Group);
									if (_states != null)
									{
										result.AddRange(_states);
									}
								}
							}
							else
							{
								result.Add(xKeyValuePair.Value);
							}
						}
					}
					arrDevices = null;
				}
				return result.ToArray();
			}
			else
				return null;
		}
	}
}
