/*
 * Pairs a mail template with its kind and language for the supplier portal and defines how two
 * such pairs are compared. Instances built through CreateSupplierPortalMailTemplate or Clone run
 * init. They therefore hold a clone of the given MailTemplate, or one from
 * MailTemplate.CreateFromGui when none is given. The equality comparer matches kind, language and
 * template, and checks Id unless told to ignore it.
 */
using System;
using System.Collections.Generic;
using Renraro.Lib;
using Renraro.Utils;

namespace Renraro.Model
{
    public class SupplierPortalMailTemplate
    {
        #region Constructor
        public Int32? Id { get; set; }
        public MailTemplateKind MailTemplateKind { get; set; }
        public String Language { get; set; }
        public string LanguageName { get; set; }
        public MailTemplate MailTemplate { get; set; } 

        public SupplierPortalMailTemplate()
        { }

        private void init(Int32? id, MailTemplateKind mailTemplateKind,string language, string languageName, MailTemplate mailTemplate)
        {
            this.Id = id;
            this.MailTemplateKind = mailTemplateKind;
            // Null language and language name become empty strings, so after creation a null
            // language and an empty one compare equal.
            this.Language = language ?? "";
            this.LanguageName = languageName ?? "";
            this.MailTemplate = mailTemplate != null ? mailTemplate.CloneMailTemplate() : MailTemplate.CreateFromGui();
        }

        public static SupplierPortalMailTemplate CreateSupplierPortalMailTemplate(Int32? id,  MailTemplateKind mailTemplateKind, String language, string languageName, MailTemplate mailTemplate)
        {
            var instance = new SupplierPortalMailTemplate();
            instance.init(id, mailTemplateKind, language, languageName, mailTemplate);
            return instance;
        }
        #endregion

        public bool IsSameSupplierPortalMailTemplate(SupplierPortalMailTemplate other)
        {
            // Uses IgnoreId, so a stored template and a copy with the same kind, language and
            // template count as the same.
            var comparer = new SupplierPortalMailTemplateEqualityComparer(CompareKind.IgnoreId);
            return comparer.Equals(this, other);
        }

        public Object Clone()
        {
            var newObj = new SupplierPortalMailTemplate();
            newObj.init(this.Id, this.MailTemplateKind, this.Language, this.LanguageName, this.MailTemplate);
            return newObj;
        }

        public SupplierPortalMailTemplate CloneSupplierPortalMailTemplate()
        {
            return this.Clone() as SupplierPortalMailTemplate;
        }

    }
    public class SupplierPortalMailTemplateEqualityComparer : EqualityComparer<SupplierPortalMailTemplate>
    {
        private CompareKind compareKind;

        public SupplierPortalMailTemplateEqualityComparer(CompareKind compareKind)
        {
            this.compareKind = compareKind;
        }
        public override bool Equals(SupplierPortalMailTemplate x, SupplierPortalMailTemplate y)
        {
            // Any CompareKind other than IgnoreId compares Id first. LanguageName never takes
            // part, so templates that differ only in that name are equal.
            if (compareKind != CompareKind.IgnoreId)
            {
                if (x.Id != y.Id)
                    return false;
            }
            return x.MailTemplateKind == y.MailTemplateKind &&
                x.Language == y.Language &&
                x.MailTemplate.Equals(y.MailTemplate);
        }

        public override int GetHashCode(SupplierPortalMailTemplate o)
        {
            // The hash includes Id only for IncludeId, so under IgnoreId, objects that differ only
            // by Id hash alike.
            var stuffToHash = new List<Object> { o.MailTemplateKind, o.Language, o.MailTemplate };

            if (this.compareKind == CompareKind.IncludeId)
                stuffToHash.Add(o.Id);

            return HashUtil.GetHashCodeForIEnumerable(stuffToHash);
        }
    }
}
