/*
 * Gathers the error part of a server reply: single common, system and math descriptions, a map of
 * validation descriptions keyed by string, and a State value set by a constructor. Each query
 * method walks the same sources in the same order (common, system, math, then the validation
 * entries) and skips any that are null. ContainCode and ContainMessage answer yes or no,
 * GetErrorByCode returns a description, and getAllMessage and ToString list the entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace Server.Response
{
    public sealed class ErrorData
    {
        [JsonProperty(PropertyName = "common")]
        public ErrorDescription CommonErrDesc;

        [JsonProperty(PropertyName = "system")]
        public ErrorDescription SystemErrDesc;

        [JsonProperty(PropertyName = "math")]
        public ErrorDescription MathErrDesc;

        [JsonProperty(PropertyName = "validation")]
        public IDictionary<string, ErrorDescription> ValidationErrDesc;

        /// <summary>
        /// Has no JsonProperty, so Json.NET maps it under its own name, State; the short
        /// constructor sets it directly.
        /// </summary>
        public short State;

        public ErrorData()
        {
        }

        public ErrorData(short state)
        {
            State = state;
        }

        /// <summary>
        /// Returns true at the first description whose SysName equals any of the given codes,
        /// checking the codes one by one. Passing no codes, or having no descriptions, gives false.
        /// Every description that is present needs a non-null SysName, since Equals is called on
        /// it.
        /// </summary>
        public bool ContainCode(params string[] codes)
        {
            foreach (var code in codes)
            {
                if ((CommonErrDesc != null) && CommonErrDesc.SysName.Equals(code))
                    return true;

                if ((SystemErrDesc != null) && SystemErrDesc.SysName.Equals(code))
                    return true;

                if ((MathErrDesc != null) && MathErrDesc.SysName.Equals(code))
                    return true;

                if (ValidationErrDesc != null)
                {
                    foreach (var keyValue in ValidationErrDesc)
                    {
                        if (keyValue.Value.SysName.Equals(code))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the same sources as ContainCode but compares Message. The comparison is ordinal
        /// and case-sensitive, so "Error" does not match "error".
        /// </summary>
        public bool ContainMessage(params string[] messages)
        {
            foreach (var message in messages)
            {
                if ((CommonErrDesc != null) && CommonErrDesc.Message.Equals(message))
                    return true;

                if ((SystemErrDesc != null) && SystemErrDesc.Message.Equals(message))
                    return true;

                if ((MathErrDesc != null) && MathErrDesc.Message.Equals(message))
                    return true;

                if (ValidationErrDesc != null)
                {
                    foreach (var keyValue in ValidationErrDesc)
                    {
                        if (keyValue.Value.Message.Equals(message))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the messages that are neither null nor empty, in source order; validation
        /// messages follow in the dictionary's enumeration order. With nothing set, the result is
        /// an empty list, never null.
        /// </summary>
        public List<string> getAllMessage()
        {
            var result = new List<string>();

            if ((CommonErrDesc != null) && !string.IsNullOrEmpty(CommonErrDesc.Message))
                result.Add(CommonErrDesc.Message);

            if ((SystemErrDesc != null) && !string.IsNullOrEmpty(SystemErrDesc.Message))
                result.Add(SystemErrDesc.Message);

            if ((MathErrDesc != null) && !string.IsNullOrEmpty(MathErrDesc.Message))
                result.Add(MathErrDesc.Message);

            if (ValidationErrDesc != null)
            {
                foreach (var keyValue in ValidationErrDesc)
                {
                    if (!string.IsNullOrEmpty(keyValue.Value.Message))
                        result.Add(keyValue.Value.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike ContainCode, it does not stop at the first match, so later sources overwrite
        /// earlier ones. If both the common description and a validation entry have SysName "x",
        /// the validation entry is returned. Returns null when nothing matches.
        /// </summary>
        public ErrorDescription GetErrorByCode(string code)
        {
            ErrorDescription foundError = null;

            if ((CommonErrDesc != null) && CommonErrDesc.SysName.Equals(code))
                foundError = CommonErrDesc;

            if ((SystemErrDesc != null) && SystemErrDesc.SysName.Equals(code))
                foundError = SystemErrDesc;

            if ((MathErrDesc != null) && MathErrDesc.SysName.Equals(code))
                foundError = MathErrDesc;

            if (ValidationErrDesc != null)
            {
                foreach (var keyValue in ValidationErrDesc)
                {
                    if (keyValue.Value.SysName.Equals(code))
                        foundError = keyValue.Value;
                }
            }

            return foundError;
        }

        /// <summary>
        /// Writes each entry as [name] =&gt; [message] followed by a comma and a space, with
        /// validation entries prefixed by their key; an object with nothing set gives an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            var message = new StringBuilder();

            if (CommonErrDesc != null)
                message.Append(string.Format("[{0}] => [{1}], ", CommonErrDesc.SysName, CommonErrDesc.Message));

            if (SystemErrDesc != null)
                message.Append(string.Format("[{0}] => [{1}], ", SystemErrDesc.SysName, SystemErrDesc.Message));

            if (MathErrDesc != null)
                message.Append(string.Format("[{0}] => [{1}], ", MathErrDesc.SysName, MathErrDesc.Message));

            if (ValidationErrDesc != null)
            {
                foreach (var keyValue in ValidationErrDesc)
                {
                    message.Append(string.Format("[{0}:{1}] => [{2}], ", keyValue.Key, keyValue.Value.SysName, keyValue.Value.Message));
                }
            }

            return message.ToString();
        }
    }
}
