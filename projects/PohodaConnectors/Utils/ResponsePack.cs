/*
 * Holds a parsed response in memory. The pack has a state and a note; each item has its own state
 * and note plus a nested response with import details and a produced ID. IsValid rolls the states
 * up, and an Error on any item or its response makes the whole pack invalid. GetErrors gathers all
 * non-empty notes into ErrorDescribe records and adds an error code and a solution text for a few
 * known messages.
 */
using System.Collections.Generic;

namespace Quaretix.ValleTra.PohodaConnectors.Utils
{
	// Obálka odpovědi na požadavek aplikace POHODA.
    class ResponsePack
    {
        public ResponseResultState State;
        public string Note;

        public List<ResponsePackItem> ResponsePackItems;

        public ResponsePack()
        {
            // The list is created up front so the parser can add items without checking for null.
            ResponsePackItems = new List<ResponsePackItem>();
        }

        public bool IsValid()
        {
            foreach (ResponsePackItem item in ResponsePackItems)
                if (!item.IsValid())
                    return false;
            
            // Items are checked first, then the pack's own state. A pack in Warning state whose
            // items are all Ok or Warning is valid.
            return State != ResponseResultState.Error;
        }

        public List<ErrorDescribe> GetErrors()
        {
            var errors = new List<ErrorDescribe>();
            if (!string.IsNullOrEmpty(Note))
                errors.Add(CreateErrorDescribe(Note));
            
            foreach (ResponsePackItem item in ResponsePackItems)
            {
                if (!string.IsNullOrEmpty(item.Note))
                    errors.Add(CreateErrorDescribe(item.Note));
                
                // Response is created by the ResponsePackItem constructor, so an item with no
                // response content simply adds no details.
                foreach (ImportDetail detail in item.Response.ImportDetails)
                    if (!string.IsNullOrEmpty(detail.Note))
                        errors.Add(CreateErrorDescribe(detail.Note));
            }

            return errors;
        }

        private static ErrorDescribe CreateErrorDescribe(string text)
        {
            var describe = new ErrorDescribe();
            describe.Describe = text;

            // Exact matches map the two schema-validation messages and the unit-mismatch message
            // to codes. The prefix test then catches unknown-request messages. Any other text
            // leaves ErrorCode and Solution null.
            switch (text)
            {
                case "Obálku dokumentu se nepodařilo ověřit podle schématu.":
                   describe.ErrorCode = "InvalidSchema";
                   break;
                case "Nepodařila se validace dokumentu podle schématu.":
                    describe.ErrorCode = "InvalidSchema";
                    break;
                case "Tento balíček není určen pro tuto jednotku.":
                    describe.ErrorCode = "InvalidIco";
                    break;
            }

            if (text.StartsWith("Neznámá žádost"))
                describe.ErrorCode = "InvalidSchema";
             
            // The solution depends only on the code, so both schema messages share one advice
            // text.
            switch (describe.ErrorCode)
            {
                case "InvalidSchema":
                    describe.Solution = string.Format("Importní soubor není ve správném formátu. To je pravděpodobně způsobeno jeho špatnou transformací. Zkontrolujte šablonu.");
                    break;
                case "InvalidIco":
                    describe.Solution = "Aktuální ičo z nastavení není totožné s ičo, které je nastaveno v aplikaci Pohoda.";
                    break;
            }
       
            return describe;
        }
    }

	//reprezentuje jeden záznam v souboru pohody.
    class ResponsePackItem
    {
        public string ID;
        public ResponseResultState State;
        public string Note;

        public Response Response;

        public ResponsePackItem()
        {
            Response = new Response();
        }

        public bool IsValid()
        {
            // Only the item state and its response state count. An import detail in Error state
            // does not affect validity.
            return State != ResponseResultState.Error && Response.State != ResponseResultState.Error;
        }
    }

    class Response
    {
        public ResponseResultState State;

        public List<ImportDetail> ImportDetails;
        public ProducedDetails ProducedDetails;

        public Response()
        {
            ImportDetails = new List<ImportDetail>();
            ProducedDetails = new ProducedDetails();
        }
    }

    class ImportDetail
    {
        public ResponseResultState State;
        public string Errno;
        public string Note;
    }

    class ProducedDetails
    {
        /// <summary>
        /// Stays null unless the parser finds an rdc:id, and AnalyzeUpdateResult then writes no
        /// relation for the record.
        /// </summary>
        public string ID;
    }

    public class ErrorDescribe
    {
        public string Describe;
        public string ErrorCode;
        public string Solution;

        public ErrorDescribe()
        {
        }

        public ErrorDescribe(string describe, string errorCode, string solution)
        {
            Describe = describe;
            ErrorCode = errorCode;
            Solution = solution;
        }
    }
}
