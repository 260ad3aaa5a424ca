/*
 * Steps of a seven-step form, numbered 1 to 7 so each value equals its step number. The Display
 * labels repeat the member names.
 */
using System.ComponentModel.DataAnnotations;

namespace Taltelor.EnterpriseBlazor.Enums
{
    public enum FormStatus
    {
        [Display(Name = "StepOne")]
        StepOne =1,

        [Display(Name = "StepTwo")]
        StepTwo=2,

        [Display(Name = "StepThree")]
        StepThree=3,

        [Display(Name = "StepFour")]
        StepFour=4,

        [Display(Name = "StepFive")]
        StepFive=5,

        [Display(Name = "StepSix")]
        StepSix = 6,

        [Display(Name = "StepSeven")]
        StepSeven = 7
    }
}
