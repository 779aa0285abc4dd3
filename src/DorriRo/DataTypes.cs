/*
 * An extension helper walks a chain of child element names from an XElement, returning the
 * innermost element's value or a default, or reporting whether the whole chain exists. The
 * remaining types are plain carriers for a background worker's argument, progress and result, two
 * enums for run steps and progress states, and message objects handed to a dispatcher.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
namespace DorriRo {

    public static class XElementHelper {
        /// <summary>
        /// Descends one child per name, in list order: with names "A","B" it returns
        /// element.Element("A").Element("B").Value. The first missing step, or a null start
        /// element, yields defaultValue. An empty list returns the start element's own Value.
        /// </summary>
        public static string GetElementValue(this XElement element, List<string> elementNames, string defaultValue = "") {
            if (element == null) {
                return defaultValue;
            }
            foreach (string elementName in elementNames) {
                element = element.Element(elementName);
                if (element == null) {
                    return defaultValue;
                }
            }
            return element.Value ?? defaultValue;
        }

        /// <summary>
        /// Uses the same walk as GetElementValue, so an empty list gives true for any non-null
        /// element.
        /// </summary>
        public static bool Exist(this XElement element, List<string> elementNames) {
            if (element == null) {
                return false;
            }
            foreach (string elementName in elementNames) {
                element = element.Element(elementName);
                if (element == null) {
                    return false;
                }
            }
            return true;
        }

    }


    // For the background worker
    class WorkerResult {
        public string Name { get; set; }
        public string Error { get; set; }
    }

    // For the background worker
    class WorkerArgument {
        public Instance Instance { get; set; }
        public string SaciHost { get; set; }
    }

    // For the background worker
    class WorkerProgress {
        /// <summary>
        /// Names which step of the run a progress report refers to; ProgressType then gives its
        /// state, or marks the report as plain text.
        /// </summary>
        public Action ConnectionStep { get; set; }
        public ProgressType ProgressType { get; set; }

        public string Message { get; set; }
    }

    enum ProgressType {
        ProgressText,
        UpdateConfigStatus,
        NoChange,
        NotStarted,
        InProgress,
        SuccessfullyPerformed,
        Failed
    }

    // The steps of a diagnose or maintenance run
    enum Action {
        ConnectToSaci,
        ConnectToTerminal,
        InstallSslCert,
        LoadParameters,
        HostLogon
    }

    // For dispatcher
    class UpdateCashierDisplay {
        public List<string> TextToUse { get; set; }
    }

    class UpdateSystemMessages {
        public string Message { get; set; }
    }
}
