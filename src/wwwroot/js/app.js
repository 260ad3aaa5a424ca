// Page functions the portal calls through IJSRuntime.

// Pressing Enter in the input commits its value (change) and clicks the button.
window.executeSearchOnEnter = function (inputId, buttonId) {
    var input = document.getElementById(inputId);
    if (!input) return;
    input.addEventListener("keydown", function (event) {
        if (event.key === "Enter") {
            event.preventDefault();
            input.dispatchEvent(new Event("change", { bubbles: true }));
            var button = document.getElementById(buttonId);
            if (button) button.click();
        }
    });
};

// Switches each "show more" block between its short and its full text.
window.showMoreShowLessToggle = function () {
    document.querySelectorAll(".show-more").forEach(function (block) {
        block.classList.toggle("expanded");
    });
};

// Turns each .swiper into a carousel that slides its .swiper-slide items one step every few seconds.
window.InitSwipper = function () {
    document.querySelectorAll(".swiper").forEach(function (swiper) {
        if (swiper.dataset.started) return;
        var wrapper = swiper.querySelector(".swiper-wrapper");
        if (!wrapper) return;
        swiper.dataset.started = "true";
        setInterval(function () {
            var first = wrapper.querySelector(".swiper-slide");
            if (first) wrapper.appendChild(first);
        }, 3000);
    });
};

// Downloads the file at fileUrl under fileName.
window.triggerFileDownload = function (fileName, fileUrl) {
    var anchor = document.createElement("a");
    anchor.href = fileUrl;
    anchor.download = fileName || "";
    anchor.target = "_blank";
    document.body.appendChild(anchor);
    anchor.click();
    anchor.remove();
};

// Scrolls the element with the given id into view, when the page has one.
window.scrollToAnchor = function (id) {
    var element = document.getElementById(id);
    if (element) element.scrollIntoView();
};
