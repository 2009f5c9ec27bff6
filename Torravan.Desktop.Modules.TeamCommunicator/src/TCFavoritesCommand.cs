/*
 * Both commands edit the favorites index through the ILuceneFavorites instance resolved from the
 * container, and they do work only when that instance also implements IFavoriteSearcher. Each
 * reads the contact from the "ObjectTC" entry of parameters and returns a bool. Failures are
 * reported as localized text stored under "result" in that same dictionary, so callers read that
 * key after the call. Adding checks for a duplicate before writing. Modifying either swaps a
 * custom contact by removing the old entry and adding the new one, or updates any other contact in
 * place.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    internal class AddObjectTCToFavoriteCommand : TCCommand
    {
        public AddObjectTCToFavoriteCommand(IUnityContainer container, IAgent agent) : base(container, agent)
        {
        }

        /// <summary>
        /// Returns true when the favorite was added or already exists, and false on failure. Any
        /// error text is placed under "result" in parameters for the caller.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            // The dictionary is fetched before the try block so the catch can translate its
            // message as well; it follows the current UI culture.
            LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            string message = "";
            try
            {
                // Starting at true means that a missing or non-ObjectTC parameter, or a searcher
                // that is not an IFavoriteSearcher, returns true with nothing changed and no
                // message.
                bool resulting = true;
                log.Info("AddObjectTCToFavoriteCommand");
                // The as cast gives null for a value of any type other than ObjectTC, which skips
                // all work.
                var objectTC = (parameters.TryGetValue("ObjectTC")) as ObjectTC;
                if (objectTC != null)
                {
                    ILuceneFavorites contactLucene = container.Resolve<ILuceneFavorites>();
                    // The as cast leaves null when the resolved object does not implement
                    // IFavoriteSearcher, so the add is never attempted.
                    IFavoriteSearcher favoriteLucene = contactLucene as IFavoriteSearcher;
                    if (favoriteLucene != null)
                    {
                        // CheckContact returning true means a matching favorite exists, so the add
                        // is skipped and the duplicate message returned.
                        resulting = favoriteLucene.CheckContact(objectTC);
                        if (resulting)
                        {
                            message = dictionary.Translate("TeamCommunicator.ContactTCView.ErrorFavoriteAlreadyExists", "Text", "A favorite with the same contact information exists already.", typeof(string)) as string;
                            // Add throws if "result" is already present, so parameters must not
                            // carry that key on entry.
                            parameters.Add("result", message);
                            // The return here is true, so a caller must look for "result" to tell
                            // a duplicate from a fresh add.
                            return resulting;
                        }

                        // AddContact's return replaces resulting, so its false becomes the
                        // method's result with the failure message below.
                        resulting = favoriteLucene.AddContact(objectTC);

                        if (!resulting)
                        {
                            message = dictionary.Translate("TeamCommunicator.ContactTCView.ErrorCannotAddFavorite", "Text", "Cannot Add to Favorites.", typeof(string)) as string;
                            parameters.Add("result", message);
                        }
                    }
                }
                return resulting;
            }
            catch (Exception dirEx)
            {
                log.ErrorFormat("AddObjectTCToFavorite Exception {0}", dirEx.Message);
                // Any exception is reported as a duplicate favorite, whatever the actual cause.
                message = dictionary.Translate("TeamCommunicator.ContactTCView.ErrorFavoriteAlreadyExists", "Text", "A favorite with the same contact information exists already.", typeof(string)) as string;
                parameters.Add("result", message);
                return false;
            }   
        }
    }

    class ModifyFavoriteCommand : TCCommand
    {
        public ModifyFavoriteCommand(IUnityContainer container, IAgent agent) : base(container, agent)
        {
        }

        /// <summary>
        /// Custom contacts are replaced by removing the initial entry and adding the edited one.
        /// Other contacts are updated in place.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            // The dictionary is fetched before the try block for the same reason as in the add
            // command: the catch needs it too.
            LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            string message = "";
            try
            {
                log.Info("ModifyFavoriteCommand");
                // As in the add command, true is returned when no branch applies, for example a
                // CustomContact passed without an "InitialObjectTC" entry.
                bool resulting = true;
                var objectTC = (parameters.TryGetValue("ObjectTC")) as ObjectTC;

                // This test comes first, so CustomContact objects go through remove-and-add while
                // any other ObjectTC falls to the in-place update below.
                CustomContact objectTCC = objectTC as CustomContact;
                if (objectTCC != null)
                {
                    // The previous version must also be a CustomContact; otherwise nothing is
                    // changed and true is returned.
                    var oldObjectTCC = parameters.TryGetValue("InitialObjectTC") as CustomContact;
                    if (oldObjectTCC != null)
                    {
                        ILuceneFavorites contactLucene = container.Resolve<ILuceneFavorites>();
                        IFavoriteSearcher favoriteLucene = contactLucene as IFavoriteSearcher;
                        if (favoriteLucene != null)
                        {
                            // If either Id is null, sameAsBefore stays false and the duplicate
                            // check runs. For example, old Id "A" and new Id "A" skip the check,
                            // while new Id "B" is checked.
                            bool sameAsBefore = false;
                            // The duplicate check is skipped when the Id is unchanged, because the
                            // entry would otherwise match itself.
                            if ((oldObjectTCC.Id != null) && (objectTCC.Id != null))
                            {
                                if (oldObjectTCC.Id.Equals(objectTCC.Id))
                                {
                                   sameAsBefore = true;
                                }
                            }

                            if (!sameAsBefore) {
                                // Here a true from CheckContact means some favorite already
                                // matches the edited contact, so the method stops before it
                                // touches the old entry.
                                resulting = favoriteLucene.CheckContact(objectTCC);
                                if (resulting)
                                {
                                    message = dictionary.Translate("TeamCommunicator.ContactTCView.ErrorFavoriteAlreadyExists", "Text", "A favorite with the same contact information exists already.", typeof(string)) as string;
                                    parameters.Add("result", message);
                                    log.WarnFormat("ModifyFavoriteCommand:Execute(): CheckContact the custom contact already exists in database: {0}.", objectTCC.Id);
                                    return resulting;
                                }
                            }
                            
                            // Remove happens before add. If the add then fails, the old favorite
                            // is added back.
                            resulting = favoriteLucene.RemoveContact(oldObjectTCC);

                            // When the removal fails, the add of the edited contact is never
                            // attempted and false is returned.
                            if (!resulting)
                            {
                                message = dictionary.Translate("TeamCommunicator.ContactTCView.ErrorCannotUpdateContact", "Text", "Could not update the contact.", typeof(string)) as string;
                                parameters.Add("result", message);
                                log.WarnFormat("ModifyFavoriteCommand:Execute(): RemoveContact the initial custom contact could not be removed from database: {0}.", oldObjectTCC.Id);
                                return resulting;
                            }

                            resulting = favoriteLucene.AddContact(objectTCC);

                            if (!resulting)
                            {
                                message = dictionary.Translate("TeamCommunicator.ContactTCView.ErrorCannotUpdateContact", "Text", "Could not update the contact.", typeof(string)) as string;
                                parameters.Add("result", message);
                                log.WarnFormat("ModifyFavoriteCommand:Execute(): AddContact the new custom contact could not be added to database: {0}.", objectTCC.Id);
                                // Re-adding the old entry tries to restore the original favorite.
                                // Its result is ignored, so resulting stays false and failure is
                                // reported either way.
                                favoriteLucene.AddContact(oldObjectTCC);
                            }
                        }
                    }
                }
                else if (objectTC != null)
                {
                    ILuceneFavorites contactLucene = container.Resolve<ILuceneFavorites>();
                    IFavoriteSearcher favoriteLucene = contactLucene as IFavoriteSearcher;
                    if (favoriteLucene != null)
                    {
                        // A non-custom contact is written straight over its stored entry, with no
                        // duplicate check and no removal step.
                        resulting = favoriteLucene.UpdateContact(objectTC);
                        if (!resulting)
                        {
                            message = dictionary.Translate("TeamCommunicator.ContactTCView.ErrorCannotUpdateContact", "Text", "Could not update the contact.", typeof(string)) as string;
                            parameters.Add("result", message);
                        }    
                    }
                }
                return resulting;
            }
            catch (Exception dirEx)
            {
                log.ErrorFormat("ModifyFavoriteCommand Exception {0}", dirEx.Message);
                // Unlike the add command, an exception here is reported with the generic
                // update-failure text.
                message = dictionary.Translate("TeamCommunicator.ContactTCView.ErrorCannotUpdateContact", "Text", "Could not update the contact.", typeof(string)) as string;
                parameters.Add("result", message);
                return false;
            }             
        }
    }
}
