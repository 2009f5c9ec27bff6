using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Queue names are keys, matched exactly and case-sensitively. An empty filter means every
    /// queue is allowed.
    /// </summary>
    public class InteractionQueueFilter : IInteractionQueueFilter
    {
        private const string ALL_MEDIAS = "email,chat,workitem";
        private const string EMAIL = "email";
        private const string CHAT = "chat";
        private const string WORKITEM = "workitem";

        /// <summary>
        /// Filter containing the list of allowed interaction queues and media allowed for each
        /// </summary>
        public Dictionary<string, InteractionQueueMedias> interactionQueues { get; set; }

        /// <summary>
        /// Filter containing the list of allowed interaction queues and media allowed for each.
        /// The filter format is email&amp;chat@InteractionQueue1,chat@InteractionQueue2
        /// </summary>
        public InteractionQueueFilter(string opt)
        {
            interactionQueues = new Dictionary<string,InteractionQueueMedias>();

            if (!String.IsNullOrEmpty(opt))
            {
                // Entries are split on ',' and the medias within one entry are joined by '&'. For
                // example, "email&chat@Q1,Q2" gives Q1 email and chat, and Q2 email.
                string[] option = opt.Split(',');

                foreach (string item in option)
                {
                    // An entry without '@' is a bare queue name and gets email only, not every
                    // media. Each name may appear once, because Dictionary.Add throws on a
                    // repeated key, for example "Q1,Q1".
                    if (item.Contains('@'))
                        interactionQueues.Add(getPart(1, item).Trim(), new InteractionQueueMedias(getPart(0, item)));
                    else
                        interactionQueues.Add(item.Trim(), new InteractionQueueMedias(EMAIL));
                }
            }
        }

        /// <summary>
        /// Returns the specified part of the string using the '@' as seperator.
        /// </summary>
        /// <part>0 or 1</param>
        /// <s>The string to manipulate</param>
        private string getPart(int part, string s)
        {
            if (s.Contains('@'))
            {
                string[] tab = s.Split('@');
                // Only the first two '@' pieces are read. "a@b@c" gives the medias "a" and the
                // queue "b".
                return tab[part];
            }
            else
            {
                if (part == 1)
                    return s;
                else
                    return "";
            }
        }

        /// <summary>
        /// Adds a queue to the filter
        /// </summary>
        /// <name>Queue name</name>
        /// <medias>The medias allowed for this queue. Medias are seperated by a comma.</medias>
        public void AddQueue(string name, string medias)
        {
            if (String.IsNullOrEmpty(name))
                return;

            // A missing media string means every media. In AddQueue the list is comma-separated,
            // not '&'-separated.
            if (String.IsNullOrEmpty(medias))
                medias = ALL_MEDIAS;

            string[] medialist = medias.Split(',');
            InteractionQueueMedias iqm;

            // For a queue that already exists, the new medias are merged in without duplicates.
            // Its medias are never replaced.
            if (interactionQueues.TryGetValue(name, out iqm))
            {
                eMedia m;

                foreach (string item in medialist)
                {
                    m = UtilObjectTC.StringMediaToEnumMedia(item);
                    if (!iqm.medialist.Contains(m))
                        iqm.medialist.Add(m);
                }
            }
            else
                interactionQueues.Add(name, new InteractionQueueMedias(medias));
        }

        /// <summary>
        /// Checks if the specified interaction queue is allowed
        /// </summary>
        /// <intqueue>The script name of the interaction queue</intqueue>
        public bool IsInteractionQueueAllowed(string intqueue)
        {
            if (interactionQueues.Count == 0)
                return true;

            return interactionQueues.ContainsKey(intqueue);
        }

        /// <summary>
        /// Returns the media string corresponding to the specified queue in the filter.
        /// </summary>
        /// <scriptName>The script name of the interaction queue</scriptName>
        public string getMediaStringForInteractionQueue(string scriptName)
        {
            StringBuilder sb = new StringBuilder("");

            eMedia[] medialist = getMediasForInteractionQueue(scriptName);

            foreach (eMedia m in medialist)
            {
                // The result joins the enum names with commas, for example "email,chat" style
                // output from the enum values.
                if (sb.Length > 0)
                    sb.Append(",");

                sb.Append(m.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the media types array corresponding to the specified queue in the filter.
        /// </summary>
        /// <scriptName>The script name of the interaction queue</scriptName>
        public eMedia[] getMediasForInteractionQueue(string scriptName)
        {
            if (IsInteractionQueueAllowed(scriptName))
            {
                // An allowed queue that has no entry can only happen when the filter is empty. It
                // then gets the full set.
                if (interactionQueues.ContainsKey(scriptName))
                    return interactionQueues[scriptName].medialist.ToArray();
                else
                    return InteractionQueueMedias.fullset.ToArray();
            }
            else
                return InteractionQueueMedias.fullset.ToArray();
        }
    }

    /// <summary>
    /// Class representing the medias allowed for an interaction queue.
    /// </summary>
    public class InteractionQueueMedias
    {
        /// <summary>
        /// The list of allowed medias
        /// </summary>
        public List<eMedia> medialist { get; set; }

        /// <summary>
        /// The full list of medias
        /// </summary>
        public static eMedia[] fullset = TeamCommunicatorOptions.Default.MediaTypeAllowed;

        /// <summary>
        /// Initializes the list of medias corresponding to the option string
        /// </summary>
        /// <option>String made of medias seperated by comma</option>
        public InteractionQueueMedias(string option)
        {
            medialist = new List<eMedia>();

            // The '&' is turned into ',' so that both separators are accepted here.
            Regex r = new Regex("&");
            string options = r.Replace(option, ",");
            string[] emedias = options.Split(',');

            eMedia m;

            foreach (string s in emedias)
            {
                m = UtilObjectTC.StringMediaToEnumMedia(s);
                // Conversion results are deduplicated, so "chat&chat" yields a single entry.
                if (!medialist.Contains(m))
                    medialist.Add(m);
            }

            // If no media is listed, the queue falls back to every media, so its list is never
            // left empty.
            if (medialist.Count == 0)
                medialist.AddRange(fullset.ToList());
        }
    }
}
